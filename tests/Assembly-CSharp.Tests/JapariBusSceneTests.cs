using Xunit;

[Collection("Player")]
public class JapariBusSceneTests
{
}
