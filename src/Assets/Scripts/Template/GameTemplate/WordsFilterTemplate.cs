/*
 * Holds one word-filter row: a blocking_words string plus two integer categories. Read takes the
 * length-prefixed string first and then type1 and type2, so this record begins with a string
 * rather than an integer.
 */
using System.IO;
using UnityEngine;

public class WordsFilterTemplate
{
	private string blockingWords;
	private int firstType;
	private int secondType;

	public string blocking_words
	{
		get
		{
			return this.blockingWords;
		}
		set
		{
			this.blockingWords = value;
		}
	}

	public int type1
	{
		get
		{
			return this.firstType;
		}
		set
		{
			this.firstType = value;
		}
	}

	public int type2
	{
		get
		{
			return this.secondType;
		}
		set
		{
			this.secondType = value;
		}
	}

	public static WordsFilterTemplate Read(BinaryReader reader)
	{
		return new WordsFilterTemplate
		{
			blocking_words = reader.ReadString(),
			type1 = reader.ReadInt32(),
			type2 = reader.ReadInt32()
		};
	}
}
