namespace Portal.Common
{
    /// <summary>
    /// A JSON body carrying one input value.
    /// </summary>
    internal class InputBody<T>
    {
        public InputBody(T input) => Input = input;

        public T Input { get; }
    }

    /// <summary>
    /// A JSON body carrying an input value and a second value.
    /// </summary>
    internal class InputBody<T1, T2>
    {
        public InputBody(T1 input, T2 value)
        {
            Input = input;
            Value = value;
        }

        public T1 Input { get; }

        public T2 Value { get; }
    }
}
