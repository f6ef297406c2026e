/*
 * Checks the CSV header and row text built from ColInfo lists over a three-property row.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using CodeEx.Columns;
using CodeEx.STypes;
using Xunit;

namespace CodeEx.Tests
{
    public class ColumnsTests
    {
        public class Row
        {
            public string Name { get; set; }
            public decimal Amount { get; set; }
            public DateTime Due { get; set; }
        }

        [Fact]
        public void HeaderUsesCaptionElsePropertyName()
        {
            List<ColInfo> cols = new List<ColInfo> { new ColInfo("10", "Name", "Customer"), new ColInfo("10", "Amount") };
            Assert.Equal("Customer,Amount", CSV.GetColNames(cols));
            // The same ColInfo may appear twice; its name is simply repeated in the header.
            cols.Add(cols[1]);
            Assert.Equal("Customer,Amount,Amount", CSV.GetColNames(cols));
        }

        [Fact]
        public void ValuesArePlainNumericOrVbFormatted()
        {
            List<ColInfo> cols = new List<ColInfo>
            {
                new ColInfo("10", "Name"),
                new ColInfo("10", "Amount", FormatType.Numeric, "{0:N2}"),
                new ColInfo("10", "Due", FormatType.None, "dd/MM/yyyy"),
            };
            // Invariant culture fixes the decimal point and the date separator, so the expected
            // strings hold on any machine.
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            Row row = new Row { Name = "Ann", Amount = 12.5m, Due = new DateTime(2026, 12, 7) };
            // 12.5 through {0:N2} gives 12.50, and 7 Dec 2026 through dd/MM/yyyy gives 07/12/2026.
            Assert.Equal("Ann,12.50,07/12/2026", CSV.Getvalues(row, cols));
            row.Name = null;
            // A null property value gives an empty field rather than an exception, which leaves
            // the row starting with a comma.
            Assert.Equal(",12.50,07/12/2026", CSV.Getvalues(row, cols));
        }
    }
}
