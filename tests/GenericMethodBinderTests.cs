using System.Reflection;
using Xunit;

public class GenericMethodBinderTests
{
    private const BindingFlags Instance = BindingFlags.Public | BindingFlags.Instance;

    public class Sample
    {
        public int Number;
        public string Text;

        public string F(int value) => "int";

        public string F(long value) => "long";

        public T G<T>(T value) => value;

        public string this[int index] => "by int";

        public int this[string key] => 0;
    }

    [Fact]
    public void GetMethodPicksTheExactParameterTypes()
    {
        // F(int) cannot take a long, so the binder must return F(long) for this signature.
        var method = typeof(Sample).GetMethod("F", Instance, new GenericMethodBinder(), new[] { typeof(long) }, null);
        Assert.Equal(typeof(long), method.GetParameters()[0].ParameterType);
    }

    [Fact]
    public void GetMethodWithGenericArgumentsGivesTheConstructedMethod()
    {
        var binder = new GenericMethodBinder(typeof(string), new[] { typeof(string) });
        var method = typeof(Sample).GetMethod("G", Instance, binder, new[] { typeof(string) }, null);
        Assert.Equal(typeof(Sample).GetMethod("G").MakeGenericMethod(typeof(string)), method);
        // With int instead of string as the binder's first argument, no G matches and GetMethod
        // gives null.
        Assert.Null(typeof(Sample).GetMethod("G", Instance, new GenericMethodBinder(typeof(int), new[] { typeof(string) }), new[] { typeof(string) }, null));
    }

    [Fact]
    public void InvokeMemberCallsTheOverloadOfTheArgumentTypes()
    {
        // The argument is a boxed Int64, so the call must reach F(long) rather than F(int).
        var result = typeof(Sample).InvokeMember("F", BindingFlags.InvokeMethod | Instance, new GenericMethodBinder(), new Sample(), new object[] { 5L });
        Assert.Equal("long", result);
    }

    [Fact]
    public void GetPropertyPicksTheIndexerByReturnAndIndexTypes()
    {
        // C# names indexers "Item". The two here differ only in return and index types, and string
        // with int selects this[int].
        var property = typeof(Sample).GetProperty("Item", Instance, new GenericMethodBinder(), typeof(string), new[] { typeof(int) }, null);
        Assert.Equal("by int", property.GetValue(new Sample(), new object[] { 1 }));
    }

    [Fact]
    public void BindToFieldPicksTheFieldOfTheValueType()
    {
        // "hello" is a string, so of Number (int) and Text (string) only Text can hold it.
        var field = new GenericMethodBinder().BindToField(Instance, typeof(Sample).GetFields(), "hello", null);
        Assert.Equal("Text", field.Name);
    }

    [Fact]
    public void ChangeTypeGivesNullForAnInvalidCast()
    {
        var binder = new GenericMethodBinder();
        Assert.Equal(42, binder.ChangeType("42", typeof(int), null));
        // A plain object cannot become an int; the binder is expected to give null rather than
        // throw.
        Assert.Null(binder.ChangeType(new object(), typeof(int), null));
    }
}
