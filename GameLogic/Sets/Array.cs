/*
 * Fixed-size containers indexed by typed indices. Array1 holds one item per member of a SetInfo
 * and is indexed by Index1 of the same set type; Array2 is a row-by-column grid indexed by Index2.
 * The type parameter only tags the index, so an index of one set cannot index an array of another
 * without a compile error.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace GameLogic
{
    public class Array1<TSet, T> : IEnumerable<T>
    {
        private readonly SetInfo<TSet> SetInfo;
        private readonly T[] Items;

        public Array1(SetInfo<TSet> setInfo)
        {
            SetInfo = setInfo;
            // Slots start at default(T), null for reference types, until assigned.
            Items = new T[setInfo.Count];
        }

        public T this[Index1<TSet> index]
        {
            // Values outside 0 to Count-1 throw IndexOutOfRangeException.
            get { return Items[index.Value]; }
            set { Items[index.Value] = value; }
        }

        public IEnumerable<Index1<TSet>> TraverseIndex()
        {
            // Returns the SetInfo itself, which yields indices 0 to Count-1 in order.
            return SetInfo;
        }

        public IEnumerator<T> GetEnumerator()
        {
            return ((IEnumerable<T>) Items).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// Row is the first dimension of the grid and Column the second.
    /// </summary>
    public class LevelGrid
    {
        public readonly int Row;
        public readonly int Column;

        public LevelGrid(int row, int column)
        {
            Row = row;
            Column = column;
        }
    }

    public class Array2<TGrid, T> where TGrid : LevelGrid
    {
        private readonly T[,] Items;

        public Array2(TGrid grid)
        {
            Items = new T[grid.Row, grid.Column];
        }

        public T this[Index2<TGrid> index]
        {
            get { return Items[index.Value1, index.Value2]; }
            set { Items[index.Value1, index.Value2] = value; }
        }

        public IEnumerable<Index2<TGrid>> TraverseIndex()
        {
            // Walks in row-major order, e.g. a 2 by 3 grid yields
            // (0,0),(0,1),(0,2),(1,0),(1,1),(1,2).
            return from row in Enumerable.Range(0, Items.GetLength(0))
                   from column in Enumerable.Range(0, Items.GetLength(1))
                   select new Index2<TGrid>(row, column);
        }
    }
}
