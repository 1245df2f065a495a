/*
 * Declares comparison, conversion and value-access contracts, plus CompareHelper, which builds
 * boolean relations from a single Compare that returns a CompareResult. ICellCoord adds the Create
 * method and the column and row accessors that CellCoordHelper uses to build neighbouring cells.
 */
using System;
using System.IO;

namespace Utils {
    public interface IComparable1<in T> {
        bool IsGreater(T other);
        bool IsLess(T other);
    }

	public interface ICompare<in TOther> {
		CompareResult Compare(TOther other);
	}

	public static class CompareHelper {
		public static CompareResult CompareInt(int value1, int value2) {
			if (value1 < value2)
				return CompareResult.Less;
			if (value1 > value2)
				return CompareResult.Greater;
			return CompareResult.Equal;
		}
		
		/// <summary>
		/// Compares lexicographically: the functions run in order and the first non-Equal result
		/// wins. Comparing by row then column therefore checks the column only when rows are equal.
		/// With no functions the result is Equal.
		/// </summary>
		public static CompareResult CompareList<T>(T value1, T value2,
			params Func<T, T, CompareResult>[] compareFuncList) {
			foreach (var func in compareFuncList) {
				CompareResult result = func(value1, value2);
				if (result != CompareResult.Equal)
					return result;
			}
			return CompareResult.Equal;
		}
        
		public static bool IsEqual<T1, T2>(this T1 value1, T2 value2) where T1: ICompare<T2> {
			return value1.Compare(value2) == CompareResult.Equal;
		}

		public static bool NotEqual<T1, T2>(this T1 value1, T2 value2) where T1: ICompare<T2> {
			return value1.Compare(value2) != CompareResult.Equal;
		}

		/// <summary>
		/// Each relation calls Compare once. LessOrEqual and GreaterOrEqual accept Equal as well as
		/// their strict result.
		/// </summary>
		public static bool LessOrEqual<T1, T2>(this T1 value1, T2 value2) where T1: ICompare<T2> {
			CompareResult x = value1.Compare(value2);
			return x == CompareResult.Equal || x == CompareResult.Less;
		}

		public static bool GreaterOrEqual<T1, T2>(this T1 value1, T2 value2) where T1: ICompare<T2> {
			CompareResult x = value1.Compare(value2);
			return x == CompareResult.Equal || x == CompareResult.Greater;
		}
		
		public static bool Greater<T1, T2>(this T1 value1, T2 value2) where T1: ICompare<T2> {
			return value1.Compare(value2) == CompareResult.Greater;
		}

		public static bool Less<T1, T2>(this T1 value1, T2 value2) where T1: ICompare<T2> {
			return value1.Compare(value2) == CompareResult.Less;
		}
	}

    public interface IConvertToBinary
    {
        void WriteToStream(BinaryWriter stream);
    }

    public interface ICompareAndDistance<in T>
    {
        float Distance(T other);
        CompareResult Compare(T value1, T value2);
    }

    public interface ICellCoord<T> : ICompareAndDistance<T>
    {
        T Create(int col, int row);
        int GetColumn();
        int GetRow();
    }

    public interface IGetValue<out T> {
		T Get();
	}
}
