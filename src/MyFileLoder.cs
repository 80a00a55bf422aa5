/*
 * Reads a CSV TextAsset from Resources and passes each data row, split on commas, to a callback.
 * Rows get a zero-based index that does not count header lines.
 */
using System.IO;
using UnityEngine;

public class MyFileLoder
{
    public delegate void RowCallback(string[] values, int index);

    public MyFileLoder()
    {
    }

    public void Load(RowCallback callback, string filePath, int headerCount)
    {
        int index = 0;

        //Resourcesファイルから指定したパスのファイルを取得
        TextAsset csv = Resources.Load<TextAsset>(filePath);

        // If the resource is missing, the callback is never called.
        if(csv != null)
        {
            StringReader reader = new StringReader(csv.text);

            // １行ごとに読み込む
            while(reader.Peek() > -1)
            {
                string line = reader.ReadLine();
                var values = line.Split(','); // ,で分割した一行をリストに格納
                
                // The first headerCount lines are skipped; with 1, the second line arrives as
                // index 0.
                if(headerCount > 0)
                {
                    headerCount--;
                }
                else
                {
                    callback(values, index);
                    index ++;
                }
            }
        }
    }
}
