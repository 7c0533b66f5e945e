using System;

/// <summary>
/// Maybe_ provides a simple fluent interface for building null-safe queries in C#, inspired by 
/// the Maybe monad in functional programming.
/// 
/// Usage: defaultString = myObject.With(x => x.myPossiblyNullProperty);
/// </summary>
public static class Maybe
{
	/// <summary>
	/// With_ evaluates an expression using the calling object as input if and only if the calling object
	/// is not null. With allows for safe navigation of potentially null object hierarchies.
	/// </summary>
	/// <typeparam name="TInput">The type of the object being tested.</typeparam>
	/// <typeparam name="TResult">The resulting type of the expression.</typeparam>
	/// <param name="o">Calling object.</param>
	/// <param name="evaluator">Expression to evaluate if the calling object is not null.</param>
	/// <returns>Returns the result of evaluator(o) if o is not null. If o is null then With returns null.</returns>
	public static TResult With<TInput, TResult>(this TInput o, Func<TInput, TResult> evaluator)
		where TInput : class
		where TResult : class
	{
		// Returns null for a null input and otherwise whatever evaluator returns, which may itself
		// be null.
		if (o == null) return null;
		return evaluator(o);
	}

	/// <summary>
	/// Return_ evaluates an expression using the calling object as input if and only if the calling object
	/// is not null and returns the specified default value otherwise.
	/// </summary>
	/// <typeparam name="TInput">The type of the object being tested.</typeparam>
	/// <typeparam name="TResult">The resulting type of the expression.</typeparam>
	/// <param name="o">Calling object.</param>
	/// <param name="evaluator">Expression to evaluate if the calling object is not null.</param>
	/// <param name="failureValue">Value to return if the calling object is null.</param>
	/// <returns>Returns the result of evaluator(o) if o is not null. If o is null then Return_ returns failureValue.</returns>
	public static TResult Return<TInput, TResult>(this TInput o, Func<TInput, TResult> evaluator, TResult failureValue)
		where TInput : class
		where TResult : class
	{
		// failureValue is used only when o is null; a null result from evaluator is returned as
		// is.
		if (o == null) return failureValue;
		return evaluator(o);
	}

	/// <summary>
	/// ReturnSuccess returns true if and only if the calling object is not null.
	/// </summary>
	/// <typeparam name="TInput">The type of the object being tested.</typeparam>
	/// <param name="o">Object being tested.</param>
	/// <returns>True if o is not null, otherwise false.</returns>
	public static bool ReturnSuccess<TInput>(this TInput o)
		where TInput : class
	{
		// Uses the C# null check, which for a UnityEngine.Object type argument still calls Unity's
		// overloaded operator.
		return (o != null);
	}

	/// <summary>
	/// If_ evaluates a predicate on the calling object and returns the object if the predicate evaluates
	/// to true, otherwise it returns null. This method enables a fluent interface for conditionals.
	/// </summary>
	/// <typeparam name="TInput">The type of the object being tested.</typeparam>
	/// <param name="o">Calling object.</param>
	/// <param name="evaluator">Predicate to evaluate.</param>
	/// <returns>If evaluator(o) returns true then returns o. If evaluator(o) returns false or if o is null then return null.</returns>
	public static TInput If<TInput>(this TInput o, Predicate<TInput> evaluator)
		where TInput : class
	{
		if (o == null) return null;
		// Null inputs never reach evaluator, so the predicate need not check for null.
		return evaluator(o) ? o : null;
	}

	/// <summary>
	/// Do_ is a syntax helper enabling a statement-like fluent syntax for the DoIf extension methods.
	/// Usage: value.Do(_ => _.DoIf(...));
	/// </summary>
	/// <typeparam name="TInput">The type of the calling object.</typeparam>
	/// <param name="o">Calling object.</param>
	/// <param name="action">The action being done to the calling object.</param>
	/// <returns>The calling object if it is not null, or null if the calling object is null.</returns>
	public static TInput Do<TInput>(this TInput o, Action<TInput> action)
		where TInput : class
	{
		// Null skips the action and returns null, letting a chain continue without branching.
		if (o == null) return null;
		action(o);
		return o;
	}
}
