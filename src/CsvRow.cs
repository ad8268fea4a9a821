/*
 * Splits one line of text into items on a separator, comma by default, and joins back the pieces
 * of a quoted field that the split broke apart. Both constructors run the same pass, and the items
 * are kept in order for reading by index, count or enumeration.
 */
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Represents a row of data on a CSV file.
/// </summary>
public class CsvRow : IEnumerable<string>
{
    /// <summary>
    /// The default separator used by CSV files.
    /// </summary>
    private static readonly char[] defaultSeparator = new char[] { ',' };
    private List<string> itemList;

    /// <summary>
    /// Initializes a new instance of the <see cref="CsvRow"/> class.
    /// By default, items are separated using commas.
    /// </summary>
    /// <param name="textRow">Text row.</param>
    public CsvRow(string textRow)
    {
        this.itemList = new List<string>();
        string[] split = textRow.Split(defaultSeparator);
        string currentItem = string.Empty;
        bool betweenQuotes = false;

        // Each split piece is appended to currentItem. While inside quotes, the separator that
        // Split removed is put back first.
        foreach (string item in split)
        {
            if(betweenQuotes)
            {
                currentItem += defaultSeparator[0];
            }

            currentItem += item;

            // A piece starting with a quote opens a quoted field, and the opening quote is
            // dropped. For example, the pieces "a and b" rebuild as a,b.
            if(!betweenQuotes && item.StartsWith("\""))
            {
                betweenQuotes = true;
                currentItem = currentItem.Substring(1);
            }

            // This check comes after the opening test, so a piece like "abc" opens and closes in
            // the same pass and leaves abc. A lone quote that has just opened the field leaves
            // nothing to close, so it stays open.
            if(betweenQuotes && item.EndsWith("\"") && currentItem.Length > 0)
            {
                betweenQuotes = false;
                currentItem = currentItem.Substring(0, currentItem.Length - 1);
            }

            // Items are stored only outside quotes, so a quoted field that contains separators
            // becomes a single item.
            if(!betweenQuotes)
            {
                this.itemList.Add(currentItem);
                currentItem = string.Empty;
            }
        }
    }

    public CsvRow(string textData, char separator)
    {
        this.itemList = new List<string>();
        // Runs the same pass as the comma constructor, using the given separator both for
        // splitting and for putting back inside quotes.
        var split = textData.Split(new char[] { separator });
        string currentItem = string.Empty;
        bool betweenQuotes = false;

        foreach (string item in split)
        {
            if(betweenQuotes)
            {
                currentItem += separator;
            }

            currentItem += item;

            if(!betweenQuotes && item.StartsWith("\""))
            {
                betweenQuotes = true;
                currentItem = currentItem.Substring(1);
            }

            if(betweenQuotes && item.EndsWith("\"") && currentItem.Length > 0)
            {
                betweenQuotes = false;
                currentItem = currentItem.Substring(0, currentItem.Length - 1);
            }

            if(!betweenQuotes)
            {
                this.itemList.Add(currentItem);
                currentItem = string.Empty;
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
            return itemList.Count;
        }
    }

    public string this[int index]
    {
        get
        {
            return itemList[index];
        }
    }

    public IEnumerator<string> GetEnumerator()
    {
        foreach (var item in itemList)
        {
            yield return item;
        }
    }
}
