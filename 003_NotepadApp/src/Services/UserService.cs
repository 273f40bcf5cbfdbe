using NotepadApp.Models;
using System.Net.Http;
using System.Linq;
using Xamarin.Forms;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Newtonsoft.Json;
using NotepadApp.ViewModels;

namespace NotepadApp.Services
{
    public class UserService
    {
        Database _database => DependencyService.Get<Database>();
        NotepadWebApi _webApiClient => DependencyService.Get<NotepadWebApi>();

        public Task<User> LoginAsync(User userDto) => Task.Run(async () =>
        {
            if (_database.Get<User>(x => x.Cloud_user_id == userDto.Cloud_user_id && x.Status != 2).FirstOrDefault() is User user)
            {
                if (userDto.Current_login_token == null)
                {
                    userDto.Current_login_token = Guid.NewGuid();
                }
                try { 
                var result = await _webApiClient.LoginAsync(userDto);


                    if (result is not null) {
                        result.Last_login_account_date = DateTime.Now;
                        result.Last_login_token_date = DateTime.Now;
                        result.Id = user.Id;
                            result.Is_active = true;
                        result.Is_temp_user = false;
                        result.Language_id = "eng";
                        var userResult = _database.Update(result);
                        return result;
                    }
                else
                {
                    return user;
                }
                } catch {
                    user.Is_active = true;
                    var userResult = _database.Update(user);
                    return user;
                }
            }
            else 
            {
                try { 
                    var result = await _webApiClient.LoginAsync(userDto);    

                    if (result is not null)
                    {   
                        var userResult = _database.Add(result);
                        return result;
                    }
                    else
                    {
                        return null;
                    }
                } catch {
                    return null;
                }
            }
        });

        public Task<User> RegisterAsync(User userDto) => Task.Run(async () =>
        { 
            if (_database.Get<User>(x => x.Cloud_user_id == userDto.Cloud_user_id).FirstOrDefault() is User user)
            {
                if (userDto.Current_login_token == null)
                {
                    userDto.Current_login_token = Guid.NewGuid();
                }
                var result = await _webApiClient.LoginAsync(userDto);
                if (result is not null) {
                    userDto.Last_login_account_date = DateTime.Now;
                    userDto.Last_login_token_date = DateTime.Now;
                    userDto.Id = user.Id;
                        userDto.Is_active = true;
                    userDto.Is_temp_user = false;
                    userDto.Language_id = "eng";
                    var userResult = _database.Update(userDto);

                    return userDto;
                }
                else
                {
                    return null;
                }
            }
            else
            {
                var result = await _webApiClient.LoginAsync(userDto);
                if (result is not null)
                {
                    userDto.Last_login_account_date = DateTime.Now;
                    userDto.Last_login_token_date = DateTime.Now;
                        userDto.Is_active = true;
                    userDto.Is_temp_user = false;
                    userDto.Language_id = "eng";
                    var userResult = _database.Insert(userDto);
                    return userDto;
                }
                else
                {
                        return null;
                }
            }
        });

        private Task<User> LoginOrRegisterAsync(User userDto) => Task.Run(async () =>
        {
            if (_database.Get<User>(x => x.Email == userDto.Email).FirstOrDefault() is User user)
            {
                userDto.Id = -1;
            }
            else
            {
                if (userDto == null)
                {
                    userDto.Id = -1;
                }
                else
                {
                    userDto.Id = 1;
                }
            }

            switch (userDto.Id)
            {
                case -1:
                    userDto.Current_login_token = Guid.NewGuid();
                    return await RegisterAsync(userDto);
                case 1:
                    return await LoginAsync(userDto);
                default:
                    return null;
            }
        });

        public Task<User> GetDefaultUserAsync() => Task.Run(() => GetDefaultUser());

        public User GetDefaultUser()
        {
            var result = Task.Run(() =>
            {
                    var Users = _database.Get((User user) => user.Is_active == true );

                    if (Users.Count > 0)
                    {
                        return Users.ToList()[0] as User;
                    }
                    else
                    {
                        return null;
                    }
            });

            return result.Result;
        }
    }
}
