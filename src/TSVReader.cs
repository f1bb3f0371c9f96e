/*
 * Loads a Resources text asset by name and appends each of its lines, split on tabs, as a row to
 * the shared static tsvDatas list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class TSVReader
{
	public static void TsvRead(string tsvName)
	{
		TextAsset textAsset = Resources.Load(tsvName) as TextAsset;
		StringReader stringReader = new StringReader(textAsset.text);
		while (stringReader.Peek() > -1)
		{
			string item = stringReader.ReadLine();
			TSVReader.tsvDatas.Add(item.Split(new char[] { '\t' }));
		}
	}

	public static List<string[]> tsvDatas = new List<string[]>();
}
