/*
 * Declares a parameterless exception type that adds no message or data.
 */
using System;

namespace Utils
{
public class NotActualException : Exception
{
public NotActualException()
{
}
}
}
