/*
 * Places a picture into the current export when its file exists on disk. The file path is
 * BaseImagesPath followed by one of two names: the image file name of the graphic merge field
 * whose name equals this template's ID, which is the default because both constructors set
 * UseMergeField to true, or the fixed Path. In an Excel export with an active worksheet, the
 * picture is anchored to the current cell's upper-left corner. In a Word export, it goes in at the
 * document builder's position. A missing file, an absent merge field or another export type
 * inserts nothing.
 */
using Aspose.Words;
using Aspose.Words.Drawing;
using Welravia.Library.Utils;
using System;
using System.Linq;
using System.Web;

public class CImageTemplate : CReportDataTemplateBase, IMergeFieldTemplate
{
    public string Path
    {
        get;
        set;
    }

    public bool UseMergeField
    {
        get;
        set;
    }

    public CImageTemplate()
    {
        Path = "";
        UseMergeField = true;
    }

    public CImageTemplate(string mID)
        : base(mID)
    {
        Path = "";
        UseMergeField = true;
    }

    public override void Render(CExportBase instance)
    {
        base.Render(instance);

        string pathFinal = "";
        bool fileExists = false;

        if (UseMergeField)//Takes the image path from the merge field's value as path
        {
            // If no graphic merge field matches, pathFinal stays empty, File.Exists then returns
            // false and no picture is added.
            CReportMergeField MergeField = instance.FindMergeFieldByName(this.ID, enCReportMergeFieldType.Graphic);

            if (MergeField != null)
            {
                // The parts are joined by plain concatenation, so BaseImagesPath must already end
                // with a separator: "images\" + "logo.png" gives "images\logo.png".
                pathFinal = string.Format("{0}{1}", instance.BaseImagesPath, MergeField.ImageFileName);
            }

        }
        else
        {
            pathFinal = string.Format("{0}{1}", instance.BaseImagesPath, Path);
        }


        //Check the existance of the file
        fileExists = System.IO.File.Exists(pathFinal);



        if (IsExcelInstance(instance))//Is an Excel Report
        {
            CExcel instanceExcel = (CExcel)instance;
            if (instanceExcel.ActiveWorksheet != null)
            {
                // Assigned to the upper-left corner of the current cell.
                int rowIndex  = instanceExcel.CurrentCell.RowIndex;
                int columnIndex = instanceExcel.CurrentCell.ColumnIndex;

                if (fileExists)
                {
                    var shape = instanceExcel.AddImageFromFile(
                        pathFinal,
                        instanceExcel.ActiveWorksheet.Index
                        , rowIndex
                            , columnIndex
                            , enCExcelToPointPlacement.Top
                            , enCExcelToPointPlacement.Top
                    );

                    // Moves the picture 4 units right and 4 down, so it sits slightly inset from
                    // the cell's corner.
                    shape.IncrementLeft(4);
                    shape.IncrementTop(4);
                }

                // Revert the active selection to the original cell.
                instanceExcel.CurrentCell.SetLocation(rowIndex, columnIndex);

            }
        }
        else if (IsWordInstance(instance)) //Is a Word report 
        {
            CWord instanceWord = (CWord)instance;

            if (fileExists)
            {
                CWord.InsertDocumentBuilderImage(instanceWord.DocBuilder, pathFinal);
            }

        }

    }

}
