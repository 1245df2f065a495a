/*
 * Hexagonal-grid helpers for any ICellCoord. GetDirection maps six direction numbers to neighbour
 * offsets, TraverseOrbit walks those steps to list the cells of a ring around a centre, and
 * GetDistance counts steps using the same neighbour geometry.
 */
using System;
using System.Collections.Generic;

namespace Utils
{
	public static partial class CellCoordHelper {
		public static int GetRoundIndex(int index) {
			return Helper.Mod(index, 6);
		}

		/// <summary>
		/// Offsets as (column, row) are 0 (0,+1), 1 (+1,+1), 2 (+1,0), 3 (0,-1), 4 (-1,-1) and 5
		/// (-1,0). Directions d and d+3 are opposite, and any other value throws.
		/// </summary>
		public static T GetDirection<T>(this T cellCoord, int direction) where T: ICellCoord<T> {
			switch (direction) {
				case 0: return cellCoord.Create(cellCoord.GetColumn(), cellCoord.GetRow() + 1);
				case 1: return cellCoord.Create(cellCoord.GetColumn() + 1, cellCoord.GetRow() + 1);
				case 2: return cellCoord.Create(cellCoord.GetColumn() + 1, cellCoord.GetRow());
				case 3: return cellCoord.Create(cellCoord.GetColumn(), cellCoord.GetRow() - 1);
				case 4: return cellCoord.Create(cellCoord.GetColumn() - 1, cellCoord.GetRow() - 1);
				case 5: return cellCoord.Create(cellCoord.GetColumn() - 1, cellCoord.GetRow());
				default: throw new InvalidOperationException();
			}
		}

		public static T GetOpposite<T>(this T cellCoord) where T : ICellCoord<T> {
			return cellCoord.Create(-cellCoord.GetColumn(), -cellCoord.GetRow());
		}

		/// <summary>
		/// Yields 6*radius cells. For each r, it reaches each of the six corners in turn by taking
		/// radius steps in direction i, then takes r steps in direction GetRoundIndex(i+4), which
		/// must land in 0..5. Radius 0 yields only the centre, and a negative radius yields
		/// nothing.
		/// </summary>
		public static IEnumerable<T> TraverseOrbit<T>(this T cellCoord, int radius) where T: ICellCoord<T> {
			if (radius == 0) {
				yield return cellCoord;
				yield break;
			}
			for (int r = 0; r < radius; r++) {
				for (int i = 0; i < 6; i++) {
					T start = cellCoord;
					for (int tt = 0; tt < radius; tt++) start = start.GetDirection(i);
					for (int j = 0; j < r; j++) start = start.GetDirection(GetRoundIndex(6 + i - 2));
					yield return start;
				}
			}
		}

		public static int GetDistance<T>(this T coord1 ,T coord2) where T: ICellCoord<T> {
			int dr1 = coord1.GetRow();
			int dc1 = coord1.GetColumn();
			int dr2 = coord2.GetRow();
			int dc2 = coord2.GetColumn();
			int dr = dr2 - dr1;
			int dc = dc2 - dc1;
			if (dr < 0) {
				dr *= -1;
				dc *= -1;
			}
			
			// With dr made non-negative, offsets of opposite sign cost dr - dc: dr 2 and dc -1
			// give 3. Otherwise the larger offset is the distance: dr 3 and dc 1 give 3.
			if (dc < 0) return dr - dc;
			if (dc < dr) return dr;
			return dc;
		}
	}
}
