/*
 * Sends login and change-password requests as JSON POSTs to the authentication service at
 * AuthEndpoint and maps the JSON replies onto output DTOs. Both methods handle failures the same
 * way. A non-2xx HTTP status comes back as an output with status 0 and a message. A 2xx reply
 * whose body is missing or carries a status other than 200 raises an exception. Login needs no
 * token, but changing the password sends the access token stored in InitSettingBll.LoginData, so a
 * login result must be placed there first.
 */
using SelviDex.Dto.LoginDto;
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text.Json;

namespace SelviDex.Business
{
    public static class AuthenBll
    {
        /// <summary>
        /// Base address joined to the relative route with string.Format, so a value "X" and the
        /// route "auth/login" give "X/auth/login".
        /// </summary>
        public static string AuthEndpoint { get; set; }

        public static string? ConnectionString { get; set; }

        /// <summary>
        /// fnDoLogin does not itself store its result in InitSettingBll.LoginData, which is where
        /// fnChangePassword and DanhMucBll read the token from.
        /// </summary>
        public static LoginOutput fnDoLogin(LoginInput input)
        {
            LoginOutput output = new LoginOutput();

            string url = "auth/login";

            string sUrl = string.Format(AuthEndpoint + "/{0}", url);

            try
            {
                using (HttpClient client = new HttpClient())
                {
                    var jsonContent = new StringContent(JsonSerializer.Serialize(input), System.Text.Encoding.UTF8, "application/json");

                    //Gui request
                    var response = client.PostAsync(sUrl, jsonContent).GetAwaiter().GetResult();

                    // Only the HTTP status picks this branch; the status field inside the body is
                    // checked afterwards, so a 2xx reply can still fail.
                    if (response.IsSuccessStatusCode)
                    {
                        string content = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();

                        var dtoResult = JsonSerializer.Deserialize<LoginOutput>(content);
                        if (dtoResult == null)
                            throw new Exception(string.Format("Tài khoản {0} không đăng nhập thành công", input.email));
                        else
                        {
                            // The service reports its own result code in the body, and any value
                            // but 200 (for example 401 inside an HTTP 200 reply) throws with the
                            // service's message instead of returning.
                            if (dtoResult.status != 200)
                                throw new Exception(string.Format("Tài khoản {0} không đăng nhập thành công do: {1}", input.email, dtoResult.message));
                            else
                                output = dtoResult;


                        }
                    }
                    else
                    {
                        // HTTP-level failures do not throw: the caller gets status 0 and a message
                        // holding the email and the status code name, for example Unauthorized for
                        // a 401.
                        output.status = 0;
                        output.message = string.Format("Tài khoản {0} không đăng nhập thành công do: {1}", input.email, response.StatusCode);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return output;
        }

        public static ChangePasswordOutput fnChangePassword(ChangePasswordInput input)
        {
            ChangePasswordOutput output = new ChangePasswordOutput();


            string url = "auth/change-password";

            string sUrl = string.Format(AuthEndpoint + "/{0}", url);

            // Read before the try with no null checks, so calling this before LoginData and its
            // data are set throws a NullReferenceException and sends no request.
            string sToken= InitSettingBll.LoginData.data.accessToken;

            try
            {
                using (HttpClient client = new HttpClient())
                {
                    var jsonContent = new StringContent(JsonSerializer.Serialize(input), System.Text.Encoding.UTF8, "application/json");

                    client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", sToken);

                    //Gui request
                    var response = client.PostAsync(sUrl, jsonContent).GetAwaiter().GetResult();

                    if (response.IsSuccessStatusCode)
                    {
                        string content = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();

                        var dtoResult = JsonSerializer.Deserialize<ChangePasswordOutput>(content);
                        if (dtoResult == null)
                            throw new Exception("Thay đổi mật khẩu không thành công");
                        else
                        {
                            if (dtoResult.status != 200)
                                throw new Exception("Lỗi:" + dtoResult.message);
                            else
                                output = dtoResult;


                        }
                    }
                    else
                    {
                        // As in fnDoLogin, status 0 marks an HTTP-level failure, kept apart from
                        // the codes the service puts in the body.
                        output.status = 0;
                        output.message = "Thay đổi mật khẩu không thành công:" + response.StatusCode.ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return output;
        }
    }
}
