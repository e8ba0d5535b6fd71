namespace ObvoNo.ConnectUs.Core.Interface.Extensions.ArrayExtensions
{
    using System;

    public static class ArrayExtensions
    {
        /// <summary>
        /// Only options to access all the elements in an array without knowing the dimension of the array is either by using recursion or by adopting an indexing approach using an all dimension counter method. 
        /// Here is an extension that will browse through the specified all dimension Array.
        ///  
        /// Using this extension method we get indices for the first and the last element of the specified array. 
        /// It thus provides a way to iterate through all the elements of given multidimensional array.
        /// </summary>
        /// <param name="array"></param>
        /// <param name="action"></param>
        public static void ForEach(this Array array, Action<Array, int[]> action)
        {
            // If any dimension has length 0, LongLength is 0 and the action is never called.
            // Without this check, the all-zero start position would not be a valid index.
            if (array.LongLength == 0) return;
            var walker = new ArrayTraverse(array);
            // The same Position array is passed on every call and changed by Step, so an action
            // that keeps indices must copy them.
            do action(array, walker.Position);
            while (walker.Step());
        }
    }

    internal class ArrayTraverse
    {
        public readonly int[] Position;
        private readonly int[] _maxLengths;

        public ArrayTraverse(Array array)
        {
            this._maxLengths = new int[array.Rank];

            for (var i = 0; i < array.Rank; ++i)
            {
                // Stores the highest index in each dimension, e.g. 2 for a dimension of length 3.
                this._maxLengths[i] = array.GetLength(i) - 1;
            }

            this.Position = new int[array.Rank];
        }

        /// <summary>
        /// Advances like an odometer, with dimension 0 moving fastest. For a 2x3 array the order is
        /// [0,0],[1,0],[0,1],[1,1],[0,2],[1,2]. It returns false once every dimension is at its
        /// maximum.
        /// </summary>
        public bool Step()
        {
            for (var i = 0; i < this.Position.Length; ++i)
            {
                if (this.Position[i] >= this._maxLengths[i]) continue;

                this.Position[i]++;
                for (var j = 0; j < i; j++)
                {
                    this.Position[j] = 0;
                }
                return true;
            }

            return false;
        }
    }
}
