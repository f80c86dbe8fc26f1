/*
 * Holds one cell's layer kind as an int; the parameterless constructor leaves it at 0.
 */
namespace Data
{
	public class LayerInfo
	{
		public int layerType;

		public LayerInfo()
		{
		}

		public LayerInfo(int layerType)
		{
			this.layerType = layerType;
		}
	}
}
