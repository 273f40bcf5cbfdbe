using System;
using System.Threading.Tasks;
using NotepadApp.Models;
using Xamarin.Forms;
using Newtonsoft.Json;
using HtmlAgilityPack;
using NotepadApp.Utility;

namespace NotepadApp.Services
{
    public partial class NoteService
	{
		static bool initialized = false;

		Database database => DependencyService.Get<Database>();
		NotepadWebApi webAPI => DependencyService.Get<NotepadWebApi>();
		UserService userService => DependencyService.Get<UserService>();

		#region Handle Notes
		public Task<NotepadApp.Models.Note> AddNoteAsync(NotepadApp.Models.Note note)
		{
			return Task.Run(() => 
			{
				if(!string.IsNullOrWhiteSpace(userService.Email))
				{
					var createNoteApi = new NotepadWebApi() { Email = userService.Email, Token = userService.Token, ControllerName = "api/CreateNote", Method = "POST" };
					var args = new 
					{
                        content = note.Content,
                        file_type = (int)note.Type
                    };

					if(createNoteApi.Request(args, out var response))
					{
                        var responseJson = SourceAnalysis.RemoveLeadingQuestionMark(response);
                        note = JsonConvert.DeserializeObject<NotepadApp.Models.Note>(responseJson);
                    }
				}

                note.DateCreated = DateTime.UtcNow;
                note.ID = database.DB.Insert(note);
                return note;
            });
		}

		public Task<NotepadApp.Models.Note> UpdateNoteAsync(NotepadApp.Models.Note note)
		{
			return Task.Run(() => 
			{
				if(!string.IsNullOrWhiteSpace(userService.Email))
				{
					var updateNoteApi = new NotepadWebApi() { Email = userService.Email, Token = userService.Token, ControllerName = "api/UpdateNote", Method = "POST" };

					if(updateNoteApi.Request(new 
                    { 
                        id = note.ID_Remote,
                        content = note.Content,
                        file_type = (int)note.Type
                    }, out var response)) 
					{
						if(response == "Updated")
						{
							var getNoteInfoApi = new NotepadWebApi() { Email = userService.Email, Token = userService.Token, 
								ControllerName = "api/GetNoteInfo?id=" + note.ID_Remote, Method = "GET" };
							if(getNoteInfoApi.Request(new { }, out  response))
							{
                                // update note information
                                var responseJson = SourceAnalysis.RemoveLeadingQuestionMark(response);
                                var noteInfo = SourceAnalysis.FindAttributes(responseJson, "id", "date_created", "date_modified", "properties");
								if(noteInfo.Count >= 4) 
								{
									note.ID_Remote = Int32.Parse(noteInfo[0]);
                                    note.DateCreated = DateTimeUtil.ConvertTimeFromUTCToLocal(DateTimeUtil.ConvertSourceToDateTime(noteInfo[1]));
                                    note.DateModified = DateTimeUtil.ConvertTimeFromUTCToLocal(DateTimeUtil.ConvertSourceToDateTime(noteInfo[2]));
                                    note.Properties = Int32.Parse(noteInfo[3]);
                                }
							}
						}
                    }
				}

				note.DateModified = DateTime.UtcNow;
				database.DB.Update(note);
				return note;
			});
		}

		public Task<bool> DeleteNoteAsync(int id)
		{
			return Task.Run(() => 
			{
				if(!string.IsNullOrWhiteSpace(userService.Email))
				{
					var getNoteApi = new NotepadWebApi() { Email = userService.Email, Token = userService.Token, ControllerName = "api/GetNote?id=" + id, Method = "GET" };
					if(getNoteApi.Request(new {}))
					{
						return true;
					}
					
					var createNoteApi = new NotepadWebApi() { Email = userService.Email, Token = userService.Token, ControllerName = "api/CreateNote", Method = "POST" };
                    var note = GetNoteAsync(id).Result;
                    if (createNoteApi.Request(new
                    {
                        id = note.ID_Remote,
                        content = note.Content,
                        file_type = (int)note.Type
                    }, out var response)) 
					{
						if(response != "Failed") 
						{
							return true;
						}
					}
				} 

				if(database.DB.Delete<NotepadApp.Models.Note>(id) == 1)
				{
				 	return true;
				}

				return false;
			});
		}

		public Task<int> DeleteAllNotesAsync()
        {
			return Task.Run(() => 
			{
				if(!string.IsNullOrWhiteSpace(userService.Email))
				{
					var removeAllNotesApi = new NotepadWebApi() { Email = userService.Email, Token = userService.Token, ControllerName = "api/RemoveAllNotes", Method = "DELETE" };
					if(removeAllNotesApi.Request(new {}, out var response))
					{
                        if (response != "Error")
                        {
                            database.DB.DeleteAll<NotepadApp.Models.Note>();
                            return 0;
                        }
                    }
				}
				else
				{
					database.DB.DeleteAll<NotepadApp.Models.Note>();
				}

				return 0;
			});
        }
        #endregion
    }
}
