/*
 * Reads tab-separated tables from the data folder, skipping the header row, and keys the card
 * table by code.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace com.quaretra.project.app.control.based
{
    public static class TableControl
    {
        /// <summary>Reads a table of data/; its first line names the columns.</summary>
        public static IEnumerable<T> Load<T>(string fileName, Func<string[], T> parse)
        {
            // Rows are parsed as the sequence is enumerated; callers enumerate it once, through
            // ToDictionary.
            return File.ReadLines(Path.Combine(AppContext.BaseDirectory, "data", fileName)).Skip(1).Select(line => parse(line.Split('\t')));
        }
    }

    public static class CardControl
    {
        public class Data
        {
            public short Code;
            public short ArtistCode;
            public short GroupCode;
            public string Name;
            public int[] Stats;
        }

        /// <summary>
        /// Every column from 4 on is a stat, e.g. fields 5 and 7 give Stats [5, 7].
        /// </summary>
        static Dictionary<short, Data> Map = TableControl.Load("card.tsv", c => new Data
        {
            Code = short.Parse(c[0]),
            ArtistCode = short.Parse(c[1]),
            GroupCode = short.Parse(c[2]),
            Name = c[3],
            Stats = c.Skip(4).Select(int.Parse).ToArray()
        }).ToDictionary(d => d.Code);

        public static Data Find(short code)
        {
            // Null for an unknown code.
            return Map.GetValueOrDefault(code);
        }
    }
}
