/*
 * Holds four int columns that Read decodes in a fixed order.
 */
using System.IO;

public class FightConfigTemplate {
	private int _system;
	public int system { get { return _system; } set { _system = value; } }
	
	private int _kill_show;
	public int kill_show { get { return _kill_show; } set { _kill_show = value; } }
	
	private int _crown_show;
	public int crown_show { get { return _crown_show; } set { _crown_show = value; } }
	
	private int _battle_result_type;
	public int battle_result_type { get { return _battle_result_type; } set { _battle_result_type = value; } }
	
	/// <summary>
	/// Reads exactly 16 bytes: system, kill_show, crown_show, then battle_result_type. Reordering
	/// the calls swaps values without any error.
	/// </summary>
	public static FightConfigTemplate Read(BinaryReader reader) {
		FightConfigTemplate template = new FightConfigTemplate();
		template.system = reader.ReadInt32();
		template.kill_show = reader.ReadInt32();
		template.crown_show = reader.ReadInt32();
		template.battle_result_type = reader.ReadInt32();
		return template;
	}
}
