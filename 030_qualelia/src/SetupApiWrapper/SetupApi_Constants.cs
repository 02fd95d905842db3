namespace SetupApiWrapper
{
}
