/*
 * Describes a detail view: EditViewQualifierModel names a table, the record type, an optional SQL
 * text, and an ordered FieldDefinition list that maps display captions to property names.
 */
using SQLite;
using System;
using System.Collections.Generic;

namespace ru.meldenix.customs.handbook.Models
{
  public class FieldDefinition
  {
    public string Title { get; set; }

    public string FieldName { get; set; }

    public string NumberFormat { get; set; }

    public int ViewRowCount { get; set; }
  }

  public class EditViewQualifierModel
  {
    public string Title { get; set; }

    public string DataBaseName { get; set; }

    public List<FieldDefinition> Fields { get; set; }

    public Type DataModelType { get; set; }

    public string SQL { get; set; }
  }
}
