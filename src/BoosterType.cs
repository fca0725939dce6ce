/*
 * Booster kinds whose XmlEnum names equal the member names, so XmlSerializer reads and writes
 * these exact uppercase strings.
 */
using System.Xml.Serialization;
namespace Briletec {
	public enum BoosterType {
		[XmlEnum(Name = "SONAR")]
		SONAR,
		[XmlEnum(Name = "DYNAMITE")]
		DYNAMITE,
		[XmlEnum(Name = "SUPERPULL")]
		SUPERPULL,
		[XmlEnum(Name = "SLOWMO")]
		SLOWMO,
	}
}
