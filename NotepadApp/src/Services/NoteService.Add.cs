/*
 * Stamps dates and a default title on a note, then stores it.
 */
using NotepadApp.Models;
using NotepadApp.Utility;
using System;
using System.Threading.Tasks;

namespace NotepadApp.Services
{
	public partial class NoteService
	{
		async public Task<Note> AddNoteAsync(Note note)
		{
			note.DateUpdated = DateTime.UtcNow;
			// DateCreated is set only when unset, so a note that already has one keeps it.
			if (note.DateCreated == default)
				note.DateCreated = DateTime.UtcNow;

			// Unlike the UTC stamps, the fallback title uses local time.
			if (string.IsNullOrEmpty(note.Title))
				note.Title = string.Format("Untitled {0}", DateTime.Now);

			return await database.AddNoteAsync(note);
		}
	}
}
