// A view component that refreshes its display from its data.
public interface IHandlerBase
{
    void DoDataExchange();
}
