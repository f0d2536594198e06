using System;

namespace Base.Business.Entities
{
    /// <summary>
    /// A loading method handed to a service together with its argument, so that a project can replace how a child
    /// list is loaded.
    /// </summary>
    public class CMethodAction<T>
    {
        /// <summary>The method that loads the list from the argument.</summary>
        public Func<object, T> Method { get; set; }

        /// <summary>The argument passed to the method.</summary>
        public object Argument { get; set; }

        /// <summary>Runs the method on the argument (default of T without a method).</summary>
        public T Apply()
        {
            T retVal = default(T);
            if (this.Method != null)
            {
                retVal = this.Method(this.Argument);
            }
            return retVal;
        }
    }
}
