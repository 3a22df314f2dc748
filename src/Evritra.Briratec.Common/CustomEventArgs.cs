using System;

namespace Evritra.Briratec.Common
{
    /// <summary>
    /// Event args carrying one value.
    /// </summary>
    /// <typeparam name="T">The type of the value.</typeparam>
    public class CustomEventArgs<T> : EventArgs
    {
        public CustomEventArgs(T data)
        {
            this.Data = data;
        }

        public T Data { get; private set; }
    }
}
