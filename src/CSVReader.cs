/*
 * Loads a Resources TextAsset by name and appends each of its lines, split on commas, to a shared
 * static list.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class CSVReader
{
    /// <summary>
    /// CsvRead never clears this list, so rows from each call follow the rows of earlier calls.
    /// </summary>
    public static List<string[]> csvDatas = new List<string[]>();

    public static void CsvRead(string musicName)
    {
        TextAsset csv = Resources.Load(musicName) as TextAsset; // 読み込む対象のファイル
        StringReader reader = new StringReader(csv.text); // csvファイルを文字列を扱えるstringReaderにコンバート

        // 文の終わり(-1)つまりデータがなくなるまで繰り返す
        while (reader.Peek() > -1)
        {
            string line = reader.ReadLine(); // ここで一行分のデータを変数に格納
            csvDatas.Add(line.Split(',')); // 一行の間に「,」があったときにその部分を区切って認識してくれる
        }
    }
}
