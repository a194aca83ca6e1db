/*
 * Loads the mapping file shipped into the test output through AttributeCsvData, expects its rows
 * as (id, value, type, false) tuples, and checks that GetList hands out copies and that a missing
 * path throws FileNotFoundException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using WeldaRo.Views.Style;
using Xunit;

public class CsvDataTests
{
    [Fact]
    public void AttributeMappingReadsTheShippedFileIntoRows()
    {
        string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Plugins", "Ixlavio", "Mapping_Allplan_Attributes.csv");

        new AttributeCsvData().LoadData(path);
        List<(int, string, string, bool)> rows = AttributeCsvData.GetList();

        Assert.Equal(new List<(int, string, string, bool)> { (498, "Ixlavio", "String", false), (508, "WeldaRo", "String", false) }, rows);
        // The stored rows stay at two after this add because GetList returns a new list each time.
        rows.Add((1332, "catalogue", "String", false));
        Assert.Equal(2, AttributeCsvData.GetList().Count);
    }

    [Fact]
    public void MissingFileThrowsFileNotFound()
    {
        Assert.Throws<FileNotFoundException>(() => new AttributeCsvData().LoadData(Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".csv")));
    }
}
