/*
 * Stores a label row with an auto-assigned Id plus a separate Number.
 */
using SQLite;

namespace NotepadApp.Common.Models;

public class Label
{
    [PrimaryKey, AutoIncrement]
    public int Id { get; set; }
    public string Number { get; set; }
    public string Name { get; set; }
}
