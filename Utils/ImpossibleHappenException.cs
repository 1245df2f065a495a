/*
 * Declares another memberless exception type derived from Exception.
 */
using System;

namespace Utils
{
	public class ImpossibleHappenException : Exception {}
}
