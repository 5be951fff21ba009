/*
 * Maps model_id to dye_model_id. Read consumes two Int32 values, exactly eight bytes per record,
 * leaving the reader at the next record.
 */
using System.IO;

public class DyeModelTemplate {
	private int _model_id;
	public int model_id { get { return _model_id; } set { _model_id = value; } }
	
	private int _dye_model_id;
	public int dye_model_id { get { return _dye_model_id; } set { _dye_model_id = value; } }
	
	public static DyeModelTemplate Read(BinaryReader reader) {
		DyeModelTemplate template = new DyeModelTemplate();
		template.model_id = reader.ReadInt32();
		template.dye_model_id = reader.ReadInt32();
		return template;
	}
}
