// Stand-in for the vendor's sign-in and billing service: the account API under api/v1/ that
// CommonRegister calls. Users live in memory; every account is unpaid unless a test's own call
// to GrantPermission grants one. The serial-code (licence) routes always refuse.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.Json.Nodes;

namespace StandInServer
{
    public partial class Server
    {
        /// <summary>
        /// Result codes as CommonRegister reads them.
        /// </summary>
        private const int Ok = 200, WrongEmailOrPassword = 403, LogonFailed = 401100, AlreadyRegistered = 401400,
            LicenceRefused = 401402, VerifyFailed = 401404, EmailNotExist = 401405, VerifyCodeError = 401110,
            WrongPasswordFormat = 401302, PasswordEqualsOld = 401512, TokenExpired = 401527;

        private class User
        {
            public int Id;
            public string Email;
            public string Password;
            public long Created;
            public long PaidUntil;
            public readonly List<(long Time, int Days)> Orders = new List<(long, int)>();
        }

        private class VerifyCode
        {
            public string Email;
            public string Code;
            public bool IsReset;
            public bool Checked;
        }

        private readonly Dictionary<string, User> users = new Dictionary<string, User>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, VerifyCode> codes = new Dictionary<string, VerifyCode>();
        private readonly Dictionary<string, User> tokens = new Dictionary<string, User>();
        private readonly List<string> feedback = new List<string>();

        /// <summary>
        /// The last verification code sent to the address (what the user reads in the e-mail), or null.
        /// </summary>
        public string IssuedCode(string email)
        {
            lock (users)
            {
                return codes.Values.LastOrDefault(c => string.Equals(c.Email, email, StringComparison.OrdinalIgnoreCase))?.Code;
            }
        }

        /// <summary>
        /// Grants the account a paid permission for some days, with its order (tests only).
        /// </summary>
        public void GrantPermission(string email, int days)
        {
            lock (users)
            {
                var user = users[email];
                user.PaidUntil = Math.Max(user.PaidUntil, Now()) + days * 86400L;
                user.Orders.Add((Now(), days));
            }
        }

        /// <summary>
        /// The feedback messages received, as posted.
        /// </summary>
        public IReadOnlyList<string> Feedback
        {
            get
            {
                lock (users)
                {
                    return feedback.ToList();
                }
            }
        }

        private static long Now()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }

        /// <summary>
        /// Prefixes match in order, so a longer path comes before its shorter prefix.
        /// </summary>
        private void MapAccountApi()
        {
            Api("POST", "api/v1/account/email-check", CheckCode);
            Api("POST", "api/v1/account/email", SendCode);
            Api("POST", "api/v1/account/register", SignUp);
            Api("POST", "api/v1/account/find-password", ResetPassword);
            Api("POST", "api/v1/oauth/token", IssueToken);
            Api("POST", "api/v1/check/permission", (u, b, r) => (Ok, null), true);
            Api("GET", "api/v1/account/logout", (u, b, r) => (tokens.Remove(Bearer(r)) ? Ok : TokenExpired, null), true);
            Api("GET", "api/v1/permissions/", (u, b, r) => (Ok, new[] { Permission(u) }), true);
            Api("GET", "api/v1/order/valid/", (u, b, r) => (Ok, new { has_order = Paid(u), has_vaild_order = Paid(u) }), true);
            Api("GET", "api/v1/orders/", (u, b, r) => (Ok, u.Orders.Select((o, i) => new
            {
                id = i + 1,
                order_no = "SO" + o.Time + u.Id,
                status = 1,
                create_time = o.Time,
                currency = "USD",
                goods = new { name = "Member " + o.Days + " days", license_name = "Member", amount = "9.99", currency = "USD", coins = 0 },
                order_price = 9.99,
                order_conis = 0
            }).ToArray()), true);
            Api("GET", "api/v1/dl-products", (u, b, r) => (Ok, new { products = Paid(u) == 1 ? new[] { Permission(u) } : new object[0] }), true);
            Api("GET", "api/v1/dl-orders", (u, b, r) => (Ok, new
            {
                orders = u.Orders.Select(o => new { platform_oid = "SO" + o.Time + u.Id, amount = 9.99, currency = "USD", status = 1, create_time = o.Time, goods_name = "Member " + o.Days + " days" }).ToArray()
            }), true);
            Api("POST", "api/v1/permissions/gift-expire-time", GiftTime, true);
            Api("POST", "api/v1/feedback", (u, b, r) =>
            {
                feedback.Add(b?.ToJsonString());
                Console.WriteLine("Feedback from " + Text(b, "email") + ": " + Text(b, "content"));
                return (Ok, null);
            });
            foreach (var path in new[] { "api/v1/account/dl-login", "api/v1/account/refresh-auth", "api/v1/device/register", "api/v1/device/records" })
            {
                Api("POST", path, (u, b, r) => (LicenceRefused, null));
                Api("GET", path, (u, b, r) => (LicenceRefused, null));
            }
        }

        /// <summary>
        /// Maps a route that reads a JSON body and answers {code, msg, data}, made under the state lock;
        /// with needUser, a request without a valid bearer token is answered TokenExpired.
        /// </summary>
        private void Api(string method, string path, Func<User, JsonNode, HttpListenerRequest, (int, object)> handler, bool needUser = false)
        {
            Map(method, path, (context, rest) =>
            {
                string body = new StreamReader(context.Request.InputStream).ReadToEnd();
                JsonNode json = string.IsNullOrWhiteSpace(body) ? null : JsonNode.Parse(body);
                (int code, object data) result;
                lock (users)
                {
                    tokens.TryGetValue(Bearer(context.Request) ?? "", out var user);
                    result = needUser && user == null ? (TokenExpired, null) : handler(user, json, context.Request);
                }
                ReplyJson(context, result.code, result.data);
            });
        }

        private static string Bearer(HttpListenerRequest request)
        {
            var auth = request.Headers["Authorization"];
            return auth != null && auth.StartsWith("Bearer ") ? auth.Substring(7) : null;
        }

        private static string Text(JsonNode json, string key)
        {
            return json?[key]?.ToString();
        }

        private static int Paid(User user)
        {
            return user.PaidUntil > Now() ? 1 : 0;
        }

        /// <summary>
        /// The account's one permission; an unpaid account's expired on the day it was made.
        /// </summary>
        private static object Permission(User user)
        {
            return new
            {
                id = user.Id,
                pid = 0,
                brand_id = 1,
                unit_id = 1,
                system = "windows",
                brand_name = "ScreenshotOCR",
                unit_name = "Member",
                product_name = "ScreenshotOCR",
                create_time = user.Created,
                expire_time = Paid(user) == 1 ? user.PaidUntil : user.Created,
                total_pcs = -1,
                total_devices = -1,
                email = user.Email,
                coins = 0
            };
        }

        private (int, object) SendCode(User none, JsonNode body, HttpListenerRequest request)
        {
            var email = Text(body, "email");
            bool isReset = Text(body, "is_validate") == "1";
            if (string.IsNullOrWhiteSpace(email))
            {
                return (VerifyFailed, null);
            }
            if (users.ContainsKey(email) != isReset)
            {
                return (isReset ? EmailNotExist : AlreadyRegistered, null);
            }
            var token = Guid.NewGuid().ToString("N");
            var code = new VerifyCode { Email = email, Code = Random.Shared.Next(100000, 1000000).ToString(), IsReset = isReset };
            codes[token] = code;
            Console.WriteLine("Verification code for " + email + ": " + code.Code);
            return (Ok, new { token });
        }

        private (int, object) CheckCode(User none, JsonNode body, HttpListenerRequest request)
        {
            if (!codes.TryGetValue(Text(body, "token") ?? "", out var code) || code.Code != Text(body, "code"))
            {
                return (VerifyCodeError, null);
            }
            code.Checked = true;
            return (Ok, null);
        }

        private (int, object) SignUp(User none, JsonNode body, HttpListenerRequest request)
        {
            var email = Text(body, "username");
            var password = Text(body, "password");
            var check = codes.FirstOrDefault(c => c.Value.Checked && !c.Value.IsReset && string.Equals(c.Value.Email, email, StringComparison.OrdinalIgnoreCase));
            if (check.Value == null)
            {
                return (VerifyFailed, null);
            }
            if (users.ContainsKey(email))
            {
                return (AlreadyRegistered, null);
            }
            if (string.IsNullOrEmpty(password) || password != Text(body, "password_confirmation"))
            {
                return (WrongPasswordFormat, null);
            }
            codes.Remove(check.Key);
            var user = new User { Id = users.Count + 1, Email = email, Password = password, Created = Now() };
            users[email] = user;
            return (Ok, new { uid = user.Id, username = email, brand_id = 1, create_time = user.Created });
        }

        private (int, object) ResetPassword(User none, JsonNode body, HttpListenerRequest request)
        {
            var token = Text(body, "token") ?? "";
            var password = Text(body, "new_password");
            if (!codes.TryGetValue(token, out var code) || !code.IsReset || code.Code != Text(body, "code"))
            {
                return (VerifyCodeError, null);
            }
            if (string.IsNullOrEmpty(password) || password != Text(body, "new_password_confirmation"))
            {
                return (WrongPasswordFormat, null);
            }
            var user = users[code.Email];
            if (user.Password == password)
            {
                return (PasswordEqualsOld, null);
            }
            codes.Remove(token);
            user.Password = password;
            return (Ok, null);
        }

        private (int, object) IssueToken(User none, JsonNode body, HttpListenerRequest request)
        {
            if (Text(body, "grant_type") != "password")
            {
                return (LogonFailed, null);
            }
            if (!users.TryGetValue(Text(body, "username") ?? "", out var user))
            {
                return (EmailNotExist, null);
            }
            if (user.Password != Text(body, "password"))
            {
                return (WrongEmailOrPassword, null);
            }
            var token = Guid.NewGuid().ToString("N");
            tokens[token] = user;
            return (Ok, new { token_type = "Bearer", access_token = token, refresh_token = Guid.NewGuid().ToString("N"), expires_in = 7200 });
        }

        /// <summary>
        /// Extends a paid permission by the days asked; an unpaid account stays unpaid.
        /// </summary>
        private (int, object) GiftTime(User user, JsonNode body, HttpListenerRequest request)
        {
            if (Paid(user) == 1 && int.TryParse(Text(body, "days"), out var days) && days > 0)
            {
                user.PaidUntil += days * 86400L;
            }
            return (Ok, null);
        }
    }
}
