// Stand-in for Playtomic's PDictionary: a field bag of a saved score.
using System.Collections.Generic;

namespace Playtomic
{
    public class PDictionary : Dictionary<string, object>
    {
    }
}
