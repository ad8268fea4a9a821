/*
 * Splits text into lines and turns each line into a comma-separated CsvRow, then exposes the rows
 * by index, count and enumeration. The whole text is parsed once in the constructor, and the row
 * list is not changed afterwards.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Loads CSV text data.
/// </summary>
public class CsvData : IEnumerable<CsvRow>
{
    private List<CsvRow> csvRowList;

    public CsvData(string textData)
    {
        using(var reader = new StringReader(textData))
        {
            csvRowList = new List<CsvRow>();
            string line = null;

            // ReadLine strips the line ending and returns null at the end. Empty text therefore
            // gives zero rows, and a blank line gives a row with one empty item.
            while((line = reader.ReadLine()) != null)
            {
                csvRowList.Add(new CsvRow(line));
            }
        }
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return this.GetEnumerator();
    }

    public int Count
    {
        get
        {
            return csvRowList.Count;
        }
    }

    public CsvRow this[int index]
    {
        get
        {
            return csvRowList[index];
        }
    }

    public IEnumerator<CsvRow> GetEnumerator()
    {
        foreach (var row in csvRowList)
        {
            yield return row;
        }
    }
}
