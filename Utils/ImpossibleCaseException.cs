/*
 * Declares an exception type with no members of its own.
 */
using System;

namespace Utils
{
	public class ImpossibleCaseException : Exception {}
}
