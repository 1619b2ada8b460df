namespace LSTools
{
    /// <summary>
    /// Two values kept together.
    /// </summary>
    public class APair<T1, T2>
    {
        public T1 First { get; }
        public T2 Second { get; }

        public APair(T1 first, T2 second)
        {
            First = first;
            Second = second;
        }
    }
}
