/*
 * A component that only holds a spreadsheet path and a sheet name.
 */
using UnityEngine;

public class ExcelToArrayExt : MonoBehaviour
{
    public string ExcelPath = string.Empty;
    public string SheetName = string.Empty;
}
