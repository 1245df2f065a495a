/*
 * Declares an exception type that adds nothing to Exception.
 */
using System;

namespace Utils
{
	public class FixMeException : Exception {}
}
