/*
 * Two tests: an expression over Box's Size field and the argument 3 must give 15, and incomplete
 * code must raise DynamicExpresso's ParseException.
 */
using SimpleLambdaParser;
using Xunit;

public class ExpressionParserTests
{
	public class Box
	{
		public int Size = 5;
	}

	[Fact]
	public void EEvaluatesOverAMemberAndAnArgument()
	{
		Assert.Equal(15, new Box().E<int>("Size * p0", 3));
	}

	[Fact]
	public void CodeThatDoesNotParseRaisesParseException()
	{
		Assert.Throws<DynamicExpresso.Exceptions.ParseException>(() => new Box().E<int>("Size *"));
	}
}
