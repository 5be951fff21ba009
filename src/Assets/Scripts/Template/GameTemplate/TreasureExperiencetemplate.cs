/*
 * Holds one treasure-experience configuration row, filled from a BinaryReader by the static Read
 * method. It shares box_type, arean_stage, box_stage, desc and certain_drop with the treasure-box
 * row. It adds a leading level integer and has no cool time, drop id, may_drop or model id.
 */
using System.IO;
using UnityEngine;

public class TreasureExperiencetemplate
{
	private int levelValue;
	private int boxType;
	private int areanStage;
	private int boxStage;
	private string description;
	private string certainDrop;

	public int level
	{
		get
		{
			return this.levelValue;
		}
		set
		{
			this.levelValue = value;
		}
	}

	public int box_type
	{
		get
		{
			return this.boxType;
		}
		set
		{
			this.boxType = value;
		}
	}

	public int arean_stage
	{
		get
		{
			return this.areanStage;
		}
		set
		{
			this.areanStage = value;
		}
	}

	public int box_stage
	{
		get
		{
			return this.boxStage;
		}
		set
		{
			this.boxStage = value;
		}
	}

	public string desc
	{
		get
		{
			return this.description;
		}
		set
		{
			this.description = value;
		}
	}

	public string certain_drop
	{
		get
		{
			return this.certainDrop;
		}
		set
		{
			this.certainDrop = value;
		}
	}

	/// <summary>
	/// Reads four integers and then two strings; this order is the record layout.
	/// </summary>
	public static TreasureExperiencetemplate Read(BinaryReader reader)
	{
		return new TreasureExperiencetemplate
		{
			level = reader.ReadInt32(),
			box_type = reader.ReadInt32(),
			arean_stage = reader.ReadInt32(),
			box_stage = reader.ReadInt32(),
			desc = reader.ReadString(),
			certain_drop = reader.ReadString()
		};
	}
}
