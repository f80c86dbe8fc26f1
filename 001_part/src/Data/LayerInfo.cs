namespace Data
{
	public class LayerInfo
	{
		public int layerType;
	}
}
