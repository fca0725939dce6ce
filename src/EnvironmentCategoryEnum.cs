/*
 * Environment categories with ALL as 0, and XmlEnum names equal to the member names.
 */
using System.Xml.Serialization;

namespace Briletec
{
	public enum EnvironmentCategoryEnum
	{
		[XmlEnum(Name = "ALL")]
		ALL,
		[XmlEnum(Name = "TROPICAL")]
		TROPICAL,
		[XmlEnum(Name = "FOREST")]
		FOREST,
		[XmlEnum(Name = "ARCTIC")]
		ARCTIC,
	}
}
