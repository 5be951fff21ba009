/*
 * Holds three integers for one sound entry, with isLoop stored as an int rather than a bool. Read
 * takes exactly 12 bytes, in the order sound_id, isLoop, heroTemplateid.
 */
using System.IO;

public class SoundTemplate
{
	private int _sound_id;

	private int _isLoop;

	private int _heroTemplateid;

	public int sound_id
	{
		get
		{
			return this._sound_id;
		}
		set
		{
			this._sound_id = value;
		}
	}

	public int isLoop
	{
		get
		{
			return this._isLoop;
		}
		set
		{
			this._isLoop = value;
		}
	}

	public int heroTemplateid
	{
		get
		{
			return this._heroTemplateid;
		}
		set
		{
			this._heroTemplateid = value;
		}
	}

	public static SoundTemplate Read(BinaryReader reader)
	{
		return new SoundTemplate
		{
			sound_id = reader.ReadInt32(),
			isLoop = reader.ReadInt32(),
			heroTemplateid = reader.ReadInt32()
		};
	}
}
