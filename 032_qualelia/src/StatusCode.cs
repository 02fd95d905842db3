/// <summary>
/// The code of a status message (StatusMessage.Code) as the DTBox symbol browser hands it to the text
/// table (iocbq.ioca): its text is found under the code.
/// </summary>
public enum StatusCode
{
}
