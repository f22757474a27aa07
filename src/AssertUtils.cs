/*
 * Format-string assertion helpers whose calls the compiler removes, argument evaluation included,
 * unless the UNITY_ASSERTIONS symbol is defined. Even with the symbol defined every body is empty,
 * so a call never checks or reports anything. DebuggerStepThrough makes the debugger step over
 * these methods.
 */
using System.Diagnostics;

[DebuggerStepThrough()]
public static class AssertUtils
{
	[Conditional("UNITY_ASSERTIONS")]
	public static void AreApproximatelyEqualFormat( float expected, float actual, string format, params object[] args )
	{
	}

	/// <summary>
	/// Overload that takes an explicit tolerance; the other approximate overload takes none.
	/// </summary>
	[Conditional("UNITY_ASSERTIONS")]
	public static void AreApproximatelyEqualFormat( float expected, float actual, float tolerance, string format, params object[] args )
	{
	}

	[Conditional("UNITY_ASSERTIONS")]
	public static void AreEqualFormat<T>( T expected, T actual, string format, params object[] args )
	{
	}

	[Conditional("UNITY_ASSERTIONS")]
	public static void AreNotApproximatelyEqualFormat( float expected, float actual, string format, params object[] args )
	{
	}

	[Conditional("UNITY_ASSERTIONS")]
	public static void AreNotApproximatelyEqualFormat( float expected, float actual, float tolerance, string format, params object[] args )
	{
	}

	[Conditional("UNITY_ASSERTIONS")]
	public static void AreNotEqualFormat<T>( T expected, T actual, string format, params object[] args )
	{
	}

	[Conditional("UNITY_ASSERTIONS")]
	public static void IsFalseFormat( bool condition, string format, params object[] args )
	{
	}

    /// <summary>
    /// The class constraint limits the null checks to reference types.
    /// </summary>
    [Conditional("UNITY_ASSERTIONS")]
    public static void IsNotNullFormat<T>(T value, string format, params object[] args) where T : class
    {
    }

    [Conditional("UNITY_ASSERTIONS")]
    public static void IsNullFormat<T>(T value, string format, params object[] args) where T : class
    {
    }

	[Conditional("UNITY_ASSERTIONS")]
	public static void IsTrueFormat( bool condition, string format, params object[] args )
	{
	}
}
