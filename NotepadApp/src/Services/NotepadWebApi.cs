/*
 * Wraps the notepad web API's user login, registration, user update and note synchronization calls
 * behind async methods that return deserialized models. Each public method first checks
 * connectivity, then serializes its argument to a JSON body and sends it to a path relative to the
 * client's base address. The method then maps the HTTP status either to the deserialized response
 * or to one of the nested exception types. Token-protected calls set the bearer header on the one
 * shared HttpClient, so it stays in place for every later request made by the same instance. Error
 * messages come from a JSON "message" field, with the response's reason phrase as the fallback.
 */
using Newtonsoft.Json;
using NotepadApp.Models;
using NotepadApp.Utility;
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Essentials;
using NotepadApp.Services.Interfaces;

namespace NotepadApp.Services
{
    public class NotepadWebApi : INotepadApiService
    {
        /// <summary>
        /// Shared by all calls; its default headers are changed per call, so the most recently set
        /// token applies to whatever request follows.
        /// </summary>
        private readonly HttpClient _httpClient;

        private void AddBearerTokenToDefaultRequestHeaders(string token)
        {
            // Replaces any earlier Authorization value rather than adding a second one.
            _httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
        }

        public NotepadWebApi()
        {
            // Responses compressed with gzip or deflate are decompressed here, so
            // ReadAsStringAsync always sees plain JSON text.
            var handler = new HttpClientHandler
            {
                AutomaticDecompression = DecompressionMethods.Deflate | DecompressionMethods.GZip
            };

            // The trailing slash matters: "users/login" resolves to ".../api/users/login", whereas
            // without it Uri resolution would drop the "api" segment.
            _httpClient = new HttpClient(handler)
            {
                BaseAddress = new Uri($"{App.NotepadWebApiUrl}/api/")
            };
        }

        public async Task<User> LoginAsync(User user)
        {
            // Runs before input validation, so offline calls with empty credentials raise
            // NoInternetException first.
            CheckNetworkConnection();

            if (user == null || string.IsNullOrEmpty(user.Email) || string.IsNullOrEmpty(user.Password))
            {
                throw new BadRequestException("Email and password are required.");
            }

            var response = await _httpClient.PostAsync("users/login", ToHttpContent(user));
            // The body is read before the status check so one string serves both the success and
            // the error branch.
            var result = await response.Content.ReadAsStringAsync();

            if (response.IsSuccessStatusCode)
            {
                return JsonConvert.DeserializeObject<User>(result);
            }
            else
            {
                // Login treats every non-success status, 401 and 500 included, as a
                // BadRequestException; an empty body deserializes to null and falls back to the
                // reason phrase.
                var error = JsonConvert.DeserializeObject<Error>(result)?.message ?? response.ReasonPhrase;
                throw new BadRequestException(error);
            }
        }

        public async Task<User> UpdateUserAsync(string token, User user)
        {
            CheckNetworkConnection();
            // The token must be set before sending, since the header is read at send time.
            AddBearerTokenToDefaultRequestHeaders(token);

            var response = await _httpClient.PutAsync("users/update", ToHttpContent(user));

            if (response.IsSuccessStatusCode)
            {
                var result = await response.Content.ReadAsStringAsync();
                return JsonConvert.DeserializeObject<User>(result);
            }
            else if (response.StatusCode == System.Net.HttpStatusCode.Unauthorized)
            {
                // Callers can use this to detect a rejected or expired token.
                throw new UnauthorizedException();
            }
            else if (response.StatusCode == System.Net.HttpStatusCode.BadRequest)
            {
                var error = await response.Content.ReadAsStringAsync();

                throw new BadRequestException(JsonConvert.DeserializeObject<Error>(error)?.message ?? response.ReasonPhrase);
            }

            // Reached for any status other than success, 401 or 400, such as 404 or 500.
            throw new WebApiException($"WebApi error: {response.StatusCode}, {response.ReasonPhrase}");
        }

        public async Task<User> RegisterAsync(User user)
        {
            CheckNetworkConnection();

            if (user == null || string.IsNullOrEmpty(user.Email) || string.IsNullOrEmpty(user.Password))
            {
                throw new BadRequestException("Email and password are required.");
            }

            // Same validation and error mapping as LoginAsync, only the endpoint differs.
            var response = await _httpClient.PostAsync("users/register", ToHttpContent(user));

            var result = await response.Content.ReadAsStringAsync();

            if (response.IsSuccessStatusCode)
            {
                return JsonConvert.DeserializeObject<User>(result);
            }
            else
            {
                var error = JsonConvert.DeserializeObject<Error>(result)?.message ?? response.ReasonPhrase;
                throw new BadRequestException(error);
            }
        }

        public async Task<SynchronizationDto> SynchronizeNotesAsync(string token, SynchronizationDto dto)
        {
            CheckNetworkConnection();
            AddBearerTokenToDefaultRequestHeaders(token);

            // Follows the same status mapping as UpdateUserAsync; the server's reply comes back as
            // a new SynchronizationDto.
            var response = await _httpClient.PostAsync("synchronizations", ToHttpContent(dto));

            if (response.IsSuccessStatusCode)
            {
                var result = await response.Content.ReadAsStringAsync();
                return JsonConvert.DeserializeObject<SynchronizationDto>(result);
            }
            else if (response.StatusCode == System.Net.HttpStatusCode.Unauthorized)
            {
                throw new UnauthorizedException();
            }
            else if (response.StatusCode == System.Net.HttpStatusCode.BadRequest)
            {
                var error = await response.Content.ReadAsStringAsync();

                throw new BadRequestException(JsonConvert.DeserializeObject<Error>(error)?.message ?? response.ReasonPhrase);
            }

            throw new WebApiException($"WebApi error: {response.StatusCode}, {response.ReasonPhrase}");
        }

        private void CheckNetworkConnection()
        {
            // Only full Internet access passes; None, Local, ConstrainedInternet and Unknown all
            // throw.
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                throw new NoInternetException();
            }
        }

        private HttpContent ConvertToGzipJsonContent(object obj)
        {
            return new CompressedContent(ConvertToJsonContent(obj), "gzip");
        }

        private HttpContent ConvertToJsonContent(object obj)
        {
            // Produces a "application/json; charset=utf-8" content type with the UTF-8 encoded
            // body.
            return new StringContent(JsonConvert.SerializeObject(obj), Encoding.UTF8, "application/json");
        }

        private HttpContent ToHttpContent(object obj)
        {
            // Every request body is built through this one method, which currently sends
            // uncompressed JSON.
            return ConvertToJsonContent(obj);
        }

        public class NoInternetException : Exception
        {

        }

        public class UnauthorizedException : Exception
        {

        }

        public class BadRequestException : Exception
        {
            public BadRequestException(string message) : base(message)
            {
            
            }

        }

        public class WebApiException : Exception
        {
            public WebApiException(string message) : base(message)
            {
            
            }

        }

        /// <summary>
        /// Matches the error body's "message" property; the lowercase name mirrors the JSON key.
        /// </summary>
        private class Error
        {
            public string message { get; set; }
        }
    }
}
