/*
 * Holds id, map_id and an unparsed location string. Read takes two Int32 values, then a
 * length-prefixed string, so each record is at least nine bytes.
 */
using System.IO;

public class EnterportTemplate {
	private int _id;
	public int id { get { return _id; } set { _id = value; } }
	
	private int _map_id;
	public int map_id { get { return _map_id; } set { _map_id = value; } }
	
	private string _location;
	public string location { get { return _location; } set { _location = value; } }
	
	public static EnterportTemplate Read(BinaryReader reader) {
		EnterportTemplate template = new EnterportTemplate();
		template.id = reader.ReadInt32();
		template.map_id = reader.ReadInt32();
		template.location = reader.ReadString();
		return template;
	}
}
