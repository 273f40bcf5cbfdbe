using NotepadApp.Interface;
using NotepadApp.Models;
using NotepadApp.Utility;
using System;
using System.Threading.Tasks;

namespace NotepadApp.Services
{
	public partial class NoteService
	{
		public async Task DeleteAllRecycleNotesAsync()
		{
			await Task.Run(async () =>
			{
				try
				{
					var result = await AppInstance.NoteApp.GetDeletedNotesAsync();
					if (result != null)
					{
						foreach (var item in result)
						{
							var retriveItem = AppInstance.NoteApp.GetNoteById(item.Id);
							item.DateUpdated = DateTime.Now;

							item.IsDeleted = 3;
							await AppInstance.NoteApp.UpdateNoteAsync(item, true);
						}

					}
				}
				catch (Exception ex)
				{

				}
			});
		}

		async public Task<Note> AddNoteAsync(Note note)
		{
			note.DateUpdated = DateTime.UtcNow;
			if (note.DateCreated is null)
				note.DateCreated = DateTime.UtcNow;

			if (string.IsNullOrEmpty(note.Title))
				note.Title = string.Format("Untitled {0}", DateTime.Now);

			var result = await NoteApp.AddNoteAsync(note);
			return result;
		}
	}
}
