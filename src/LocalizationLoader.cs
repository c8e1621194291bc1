/*
 * Builds a key-to-text table for one language from localization.xlsx in streaming assets: the
 * first sheet's header row names the columns, Key gives each entry's key and the column named by
 * Language gives its text.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Excel;
using System.Data;

public class LocalizationLoader{

    DataSet result;
    public Dictionary<string, string> languageDictionary;

    public Dictionary<string, string> Load(string Language) {
        languageDictionary = new Dictionary<string, string>();

        string filePath = Application.streamingAssetsPath + "/localization.xlsx";

        FileStream stream = File.Open(filePath, FileMode.Open, FileAccess.Read);
        IExcelDataReader excelReader = ExcelReaderFactory.CreateOpenXmlReader(stream);
        excelReader.IsFirstRowAsColumnNames = true;

        result = excelReader.AsDataSet();
        excelReader.Close();

        for (int i = 0; i < result.Tables[0].Rows.Count; i++) {
            // Dictionary.Add throws on a repeated key, and a Language with no matching column
            // makes the row indexer throw.
            languageDictionary.Add(result.Tables[0].Rows[i]["Key"].ToString(), result.Tables[0].Rows[i][Language].ToString());
        }
        return languageDictionary;
    }
}
