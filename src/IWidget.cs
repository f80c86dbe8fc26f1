// A small view made by Widget.Create and filled with SetData.
public interface IWidget
{
    void DoDataExchange();
}
