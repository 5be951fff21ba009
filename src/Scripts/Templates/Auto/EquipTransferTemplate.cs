/*
 * Holds three int columns. Read consumes exactly 12 bytes per record, quality first, then
 * strengthen_lv, then cost.
 */
using System.IO;

public class EquipTransferTemplate {
	private int _quality;
	public int quality { get { return _quality; } set { _quality = value; } }
	
	private int _strengthen_lv;
	public int strengthen_lv { get { return _strengthen_lv; } set { _strengthen_lv = value; } }
	
	private int _cost;
	public int cost { get { return _cost; } set { _cost = value; } }
	
	public static EquipTransferTemplate Read(BinaryReader reader) {
		EquipTransferTemplate template = new EquipTransferTemplate();
		template.quality = reader.ReadInt32();
		template.strengthen_lv = reader.ReadInt32();
		template.cost = reader.ReadInt32();
		return template;
	}
}
