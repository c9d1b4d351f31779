using System;
using System.Collections.Generic;
using Xunit;

public class TypeNameTests
{
    private static void AssertName(string expectedName, Type expectedType, TypeRef type)
    {
        Assert.Equal(expectedName, type.FullName);
        // Type.GetType parses the name, so each name is checked against the runtime's own parser
        // as well as the literal.
        Assert.Equal(expectedType, Type.GetType(type.FullName));
    }

    [Fact]
    public void NamesFollowDotNetTypeNameSyntax()
    {
        var int32 = new NamedType("System.Int32");
        AssertName("System.Int32[]", typeof(int[]), new ArrayType(int32, 1));
        // A rank-2 array gets one comma; rank 1 gets empty brackets.
        AssertName("System.Int32[,]", typeof(int[,]), new ArrayType(int32, 2));
        AssertName("System.Int32*", typeof(int).MakePointerType(), new PointerType(int32));
        AssertName("System.Int32&", typeof(int).MakeByRefType(), new ByRefType(int32));
        var dictionary = new GenericInstanceType(new NamedType("System.Collections.Generic.Dictionary`2"))
        {
            GenericArguments = new TypeRef[] { new NamedType("System.String"), int32 }
        };
        AssertName("System.Collections.Generic.Dictionary`2[System.String,System.Int32]", typeof(Dictionary<string, int>), dictionary);
    }

    [Fact]
    public void ScopeSetThroughAWrapperGoesToItsElementType()
    {
        var int32 = new NamedType("System.Int32");
        var array = new ArrayType(int32, 1) { Scope = new ScopeRef { Name = "mscorlib" } };
        // Setting Scope on the array changes the shared int32 instance, so every TypeRef built on
        // int32 now carries that scope.
        Assert.Equal("mscorlib", int32.Scope.Name);
        // The assembly name follows the full type name after ", ".
        AssertName("System.Int32[], mscorlib", typeof(int[]), array);
    }
}
