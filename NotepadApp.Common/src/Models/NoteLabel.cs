/*
 * Links a note to a label by id; the Note and Label objects are not stored as columns.
 */
using SQLite;

namespace NotepadApp.Common.Models;

public class NoteLabel
{
    [PrimaryKey, AutoIncrement]
    public int Id { get; set; }
    public int NoteId { get; set; }
    public int LabelId { get; set; }
    [Ignore]
    public Note Note { get; set; }
    [Ignore]
    public Label Label { get; set; }
}
