/*
 * Holds an id and a raw panel_layer string, plus a jagged array that Read derives from that
 * string.
 */
using System.IO;

public class GuidePanelLayerTemplate {
	private int _id;
	public int id { get { return _id; } set { _id = value; } }
	
	private string _panel_layer;
	public string panel_layer { get { return _panel_layer; } set { _panel_layer = value; } }
	
	private string[][] _panel_layer_2dList;
	public string[][] panel_layer_2dList { get { return _panel_layer_2dList; } set { _panel_layer_2dList = value; } }
	
	public static GuidePanelLayerTemplate Read(BinaryReader reader) {
		GuidePanelLayerTemplate template = new GuidePanelLayerTemplate();
		template.id = reader.ReadInt32();
		template.panel_layer = reader.ReadString();
		// The array is built once, right after the string is read, so assigning panel_layer later
		// does not refresh panel_layer_2dList.
		template.panel_layer_2dList = TemplateUtil.ParseFieldTo2DList(template.panel_layer).ToArray();
		return template;
	}
}
