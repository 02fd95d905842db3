/*
 * Taken by Start and by the I/O configuration set and validate calls; Report receives an array of
 * validation messages.
 */
namespace qualelia
{
	public interface IValidateCallback
	{
		void Report(ValidationMessage[] messages);
	}
}
