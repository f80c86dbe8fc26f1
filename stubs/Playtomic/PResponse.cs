// Stand-in for Playtomic's PResponse: the server's answer.
namespace Playtomic
{
    public class PResponse
    {
        public bool success;

        public PResponse(bool success)
        {
            this.success = success;
        }
    }
}
