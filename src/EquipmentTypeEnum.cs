/*
 * Equipment slot kinds whose XML names equal the member names.
 */
using System.Xml.Serialization;

namespace Briletec {

	public enum EquipmentTypeEnum
	{
		[XmlEnum(Name = "ROD")]
		ROD,
		[XmlEnum(Name = "REEL")]
		REEL,
		[XmlEnum(Name = "LINE")]
		LINE,
		[XmlEnum(Name = "BAIT")]
		BAIT
	}
}
