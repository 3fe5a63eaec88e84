/*
 * A key and message pair for one validation failure, assigned in the constructor with private
 * setters.
 */
namespace Backyard.Barrel.Integration
{
    public class ValidationError
    {
        public ValidationError(string key, string message)
        {
            Key = key;
            Message = message;
        }

        public string Message { get; private set; }

        public string Key { get; private set; }
    }
}
