/*
 * Fish size categories from D to S. Each XML name matches its member name, so reordering changes
 * only the numeric values.
 */
namespace Briletec
{
	public enum FishSizeCategoryEnum
	{
		[System.Xml.Serialization.XmlEnum("D")]
		D,
		[System.Xml.Serialization.XmlEnum("C")]
		C,
		[System.Xml.Serialization.XmlEnum("B")]
		B,
		[System.Xml.Serialization.XmlEnum("A")]
		A,
		[System.Xml.Serialization.XmlEnum("S")]
		S
	}
}
