// Stand-in for Mono.Android's Java.Lang: the base of the classes that Java code calls back, and
// the character sequence that Android's text passes around.
namespace Java.Lang
{
    public class Object
    {
    }

    public interface ICharSequence
    {
    }
}
