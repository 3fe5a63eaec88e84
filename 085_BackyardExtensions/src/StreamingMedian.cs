using System;
using System.Collections.Generic;
using System.Numerics;

namespace Backyard.Extensions
{
    /// <summary>
    /// The median comes from two heaps: the left heap holds the smaller half and the right heap the
    /// larger. The odd-count branch reads only the left top, so the left heap must hold the extra
    /// element.
    /// </summary>
    public sealed class StreamingMedian<T> where T : struct, INumber<T>
    {
        // Максимальная куча для левой (меньшей) половины данных
        private readonly PriorityQueue<T, T> _leftMaxHeap = new(Comparer<T>.Create((a, b) => b.CompareTo(a)));

        // Минимальная куча для правой (большей) половины данных
        private readonly PriorityQueue<T, T> _rightMinHeap = new();

        public double GetMedian()
        {
            int totalCount = _leftMaxHeap.Count + _rightMinHeap.Count;

            if (totalCount == 0)
                throw new InvalidOperationException("Поток данных пуст. Невозможно вычислить медиану.");

            if (totalCount % 2 != 0)
            {
                // Если количество чисел нечетное, медиана — это вершина большей кучи (левой)
                return double.CreateChecked(_leftMaxHeap.Peek());
            }
            else
            {
                // Если четное, медиана — среднее арифметическое вершин обеих куч
                double leftPeek = double.CreateChecked(_leftMaxHeap.Peek());
                double rightPeek = double.CreateChecked(_rightMinHeap.Peek());
                // Averaging in double keeps the half for integer T, so tops 2 and 3 give 2.5.
                return (leftPeek + rightPeek) / 2.0;
            }
        }

        public void Clear()
        {
            _leftMaxHeap.Clear();
            _rightMinHeap.Clear();
        }
    }
}
