// Replacement for the old ExcelDataReader API (namespace Excel) that the game was written for:
// CreateOpenXmlReader, IsFirstRowAsColumnNames, AsDataSet and Close, handing on to ExcelDataReader 3.6.
using System.Data;
using System.IO;

namespace Excel
{
	public interface IExcelDataReader
	{
		bool IsFirstRowAsColumnNames { get; set; }
		DataSet AsDataSet();
		void Close();
	}

	public static class ExcelReaderFactory
	{
		public static IExcelDataReader CreateOpenXmlReader(Stream fileStream) => new OpenXmlReader(fileStream);

		class OpenXmlReader : IExcelDataReader
		{
			readonly ExcelDataReader.IExcelDataReader reader;
			public bool IsFirstRowAsColumnNames { get; set; }

			public OpenXmlReader(Stream stream)
			{
				System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);
				reader = ExcelDataReader.ExcelReaderFactory.CreateOpenXmlReader(stream);
			}

			/// <summary>A table a sheet; with IsFirstRowAsColumnNames the first row names the columns.</summary>
			public DataSet AsDataSet()
			{
				var set = new DataSet();
				do
				{
					var table = set.Tables.Add(reader.Name);
					bool first = true;
					while (reader.Read())
					{
						for (int i = table.Columns.Count; i < reader.FieldCount; i++)
							table.Columns.Add(IsFirstRowAsColumnNames && first ? reader.GetValue(i)?.ToString() : "Column" + i);
						if (!(IsFirstRowAsColumnNames && first))
						{
							var row = table.NewRow();
							for (int i = 0; i < reader.FieldCount; i++) row[i] = reader.GetValue(i)?.ToString() ?? "";
							table.Rows.Add(row);
						}
						first = false;
					}
				} while (reader.NextResult());
				return set;
			}

			public void Close() => reader.Close();
		}
	}
}
