/*
 * Three provider shapes that return a Message, taking zero, one or two arguments.
 */
namespace NIRS_brineLix_App.Models.Message
{
    public interface IMessageProvider
    {
        Message GetMessage();
    }

    public interface IMessageProvider<T>
    {
        Message GetMessage(T arg);
    }

    public interface IMessageProvider<T1, T2>
    {
        Message GetMessage(T1 arg1, T2 arg2);
    }
}
