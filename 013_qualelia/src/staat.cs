/// <summary>
/// What StatusCloseWindow asks of the status form when another process posts it one of its private
/// messages; staau implements it.
/// </summary>
internal interface staat
{
	void Status();
	void Quit();
	void StartStop();
}
