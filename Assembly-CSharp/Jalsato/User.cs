/*
 * Represents a platform user for Unity's ILocalUser and loads users, friends, thumbnails and
 * ignore lists from the Android user plugin. The static loaders hand identifiers to
 * JalsatoReceiver.CallPlugin and turn each JSON answer into User objects through Deserialize,
 * DeserializeList and ConvertFromHashtable, which copy known keys into private fields. The
 * instance methods forward this user's id to those loaders, and LoadFriends(Action<bool>) stores
 * its result in friends. Instances are built only by this conversion, and every property is
 * read-only.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System;
using System.Text;
using System.Collections;

namespace Jalsato
{
    /// <summary>
    /// (支援端末：Android) ユーザーのプロフィール情報を提供するクラスです。
    /// </summary>
    public class User : ILocalUser
    {
        /// <summary>
        /// 一度に取得できる友達の最大数です。
        /// </summary>
        public const int MaxFriendCount = 65535;

        /// <summary>
        /// サムネイル画像のサイズです。
        /// </summary>
        public enum ImageSize
        {
            /// <summary>
            /// Sent to the plugin as the enum number: SMALL is 0, STANDARD 1, LARGE 2 and HUGE 3.
            /// </summary>
            SMALL,
            STANDARD,
            LARGE,
            HUGE
        }

        /// <summary>
        /// ユーザーのグレードです。
        /// </summary>
        public enum UserGrade
        {
            /// <summary>
            /// Numbered from 1; Authorizer.Upgrade sends these numbers to the plugin.
            /// </summary>
            G1 = 1,
            G2 = 2
        }

        private string _id;
        private string _nickname;
        private string _displayName;
        /// <summary>
        /// Stored as a plain int rather than UserGrade, so a number outside 1 and 2 is kept as it
        /// arrives.
        /// </summary>
        private int _userGrade;
        private string _region;
        private string _subRegion;
        private string _language;
        private string _timeZone;
        private string _aboutMe;
        private string _birthday;
        private string _profileUrl;
        private string _gender;
        private int _age;
        private string _bloodType;
        private bool _hasThisApplication;
        private string _userHash;
        private string _userType;
        private bool _authenticated;
        private User[] _friends;

        private User()
        {
            // An empty array, not null, so friends can be read before LoadFriends succeeds.
            this._friends = new User[0];
        }

        public string id { get { return this._id; } }
        public string nickname { get { return this._nickname; } }
        public string displayName { get { return this._displayName; } }
        public int userGrade { get { return this._userGrade; } }
        public string region { get { return this._region; } }
        public string subRegion { get { return this._subRegion; } }
        public string language { get { return this._language; } }
        public string timeZone { get { return this._timeZone; } }
        public string aboutMe { get { return this._aboutMe; } }
        public string birthday { get { return this._birthday; } }
        public string profileUrl { get { return this._profileUrl; } }
        public string gender { get { return this._gender; } }
        public int age { get { return this._age; } }
        public string bloodType { get { return this._bloodType; } }
        public bool hasThisApplication { get { return this._hasThisApplication; } }
        public string userHash { get { return this._userHash; } }
        public string userType { get { return this._userType; } }
        /// <summary>
        /// ログインしているかどうかを取得します。
        /// </summary>
        public bool authenticated { get { return this._authenticated; } }
        /// <summary>
        /// LoadFriendsで読み込んだ友達を取得します。
        /// </summary>
        public User[] friends { get { return this._friends; } }

        /// <summary>
        /// オブジェクトの状態を表す文字列を返します。
        /// </summary>
        /// <returns>オブジェクトの状態を表す文字列</returns>
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder(256);
            // Only five fields are printed, one per line.
            builder.AppendFormat("id={0}\n", this.id);
            builder.AppendFormat("nickname={0}\n", this.nickname);
            builder.AppendFormat("displayName={0}\n", this.displayName);
            builder.AppendFormat("userGrade={0}\n", this.userGrade);
            builder.AppendFormat("authenticated={0}\n", this.authenticated);

            return builder.ToString();
        }

        /// <summary>
        /// 指定したユーザーを読み込みます。
        /// </summary>
        /// <param name="userId">ユーザーID</param>
        /// <param name="onSuccess">成功時のコールバック関数</param>
        /// <param name="onFailure">失敗時のコールバック関数</param>
        public static void LoadUser(string userId, Action<User> onSuccess, Action<string> onFailure)
        {
            GLog.d("Jalsato.User#LoadUser");
            // Plugin failures reach onFailure as decoded message text; off Android neither
            // callback runs.
            JalsatoReceiver.CallPlugin("UserPlugin", "loadUser", (json) => {
                if (onSuccess != null) {
                    onSuccess(Deserialize(json));
                }
            }, onFailure, userId);
        }

        /// <summary>
        /// 指定したユーザーの友達を読み込みます。
        /// </summary>
        /// <param name="userId">ユーザーID</param>
        /// <param name="startIndex">取得する最初の位置(1から)</param>
        /// <param name="count">取得する件数</param>
        /// <param name="onSuccess">成功時のコールバック関数</param>
        /// <param name="onFailure">失敗時のコールバック関数</param>
        public static void LoadFriends(string userId, int startIndex, int count, Action<User[]> onSuccess, Action<string> onFailure)
        {
            GLog.d("Jalsato.User#LoadFriends");
            // The Java call gets userId, startIndex and count after the receiver name and
            // identifier; the answer must be a JSON array of user objects.
            JalsatoReceiver.CallPlugin("UserPlugin", "loadFriends", (json) => {
                if (onSuccess != null) {
                    onSuccess(DeserializeList(json));
                }
            }, onFailure, userId, startIndex, count);
        }

        /// <summary>
        /// 指定したユーザーのサムネイル画像を読み込みます。
        /// </summary>
        /// <param name="userId">ユーザーID</param>
        /// <param name="size">画像サイズ</param>
        /// <param name="onSuccess">成功時のコールバック関数</param>
        /// <param name="onFailure">失敗時のコールバック関数</param>
        public static void LoadThumbnail(string userId, ImageSize size, Action<Texture2D> onSuccess, Action<string> onFailure)
        {
            GLog.d("Jalsato.User#LoadThumbnail");
            // The size goes to the plugin as its enum number, after userId.
            JalsatoReceiver.CallPlugin("UserPlugin", "loadThumbnail", (json) => {
                // This is a two-step fetch: the plugin first answers with a JSON string key, then
                // getThumbnail returns the image bytes for that key synchronously.
                var texture = JalsatoReceiver.LoadImage("UserPlugin", "getThumbnail", MiniJSON.JsonDecode(json) as string);
                if (texture != null) {
                    if (onSuccess != null) {
                        onSuccess(texture);
                    }
                } else if (onFailure != null) {
                    onFailure("Jalsato.User#LoadThumbnail failed!");
                }
            }, onFailure, userId, (int)size);
        }

        /// <summary>
        /// 指定したユーザーが無視しているユーザーのIDを読み込みます。
        /// </summary>
        /// <param name="userId">ユーザーID</param>
        /// <param name="onSuccess">成功時のコールバック関数</param>
        /// <param name="onFailure">失敗時のコールバック関数</param>
        public static void LoadIgnoredUserIds(string userId, Action<string[]> onSuccess, Action<string> onFailure)
        {
            GLog.d("Jalsato.User#LoadIgnoredUserIds");
            JalsatoReceiver.CallPlugin("UserPlugin", "loadIgnoredUserIds", (json) => {
                var list = MiniJSON.JsonDecode(json) as ArrayList;
                if (onSuccess != null) {
                    // Every element must be a JSON string, since ToArray(typeof(string)) throws
                    // InvalidCastException for any element that is not a string.
                    onSuccess((string[])list.ToArray(typeof(string)));
                }
            }, onFailure, userId);
        }

        /// <summary>
        /// 指定したユーザーが対象のユーザーを無視しているかどうかを読み込みます。
        /// </summary>
        /// <param name="userId">ユーザーID</param>
        /// <param name="targetUserId">対象のユーザーID</param>
        /// <param name="onSuccess">成功時のコールバック関数</param>
        /// <param name="onFailure">失敗時のコールバック関数</param>
        public static void IsIgnoringUser(string userId, string targetUserId, Action<bool> onSuccess, Action<string> onFailure)
        {
            GLog.d("Jalsato.User#IsIgnoringUser");
            JalsatoReceiver.CallPlugin("UserPlugin", "isIgnoringUser", (json) => {
                if (onSuccess != null) {
                    // The answer must be JSON true or false; unboxing any other value, including
                    // null, throws.
                    onSuccess((bool)MiniJSON.JsonDecode(json));
                }
            }, onFailure, userId, targetUserId);
        }

        /// <summary>
        /// このユーザーの友達を読み込み、friendsに設定します。
        /// </summary>
        /// <param name="onComplete">当メソッドの終了後に呼び出されるコールバック関数</param>
        public void LoadFriends(Action<bool> onComplete)
        {
            // Asks for up to 65535 friends of this user, starting at position 1, in a single
            // request with no paging.
            LoadFriends(this.id, 1, MaxFriendCount, (users) => {
                // Replaced only on success; after a failure the earlier friends stay and
                // onComplete gets false.
                this._friends = users;
                if (onComplete != null) {
                    onComplete(true);
                }
            }, (error) => {
                GLog.w(error);
                if (onComplete != null) {
                    onComplete(false);
                }
            });
        }

        /// <summary>
        /// このユーザーのサムネイル画像を読み込みます。
        /// </summary>
        /// <param name="size">画像サイズ</param>
        /// <param name="onSuccess">成功時のコールバック関数</param>
        /// <param name="onFailure">失敗時のコールバック関数</param>
        public void LoadThumbnail(ImageSize size, Action<Texture2D> onSuccess, Action<string> onFailure)
        {
            // Uses this user's id; the same two-step fetch and failure rules apply.
            LoadThumbnail(this.id, size, onSuccess, onFailure);
        }

        /// <summary>
        /// 与えられたjsonをパースし、Userオブジェクトを生成します。
        /// </summary>
        /// <param name="json">パースするjson</param>
        /// <returns>ユーザー。不正なjsonの場合はnull</returns>
        public static User Deserialize(string json)
        {
            // Any input that is not a JSON object, including malformed text and null, is logged as
            // an error and yields null.
            var table = MiniJSON.JsonDecode(json) as Hashtable;
            if (table != null) {
                return ConvertFromHashtable(table);
            } else {
                GLog.e("Invalid json string.");
                return null;
            }
        }

        private static User[] DeserializeList(string json)
        {
            // Expects a JSON array whose elements are all objects; otherwise the cast of an
            // element to Hashtable throws.
            var list = MiniJSON.JsonDecode(json) as ArrayList;
            var users = new User[list.Count];
            for (int i = 0; i < list.Count; i++) {
                users[i] = ConvertFromHashtable((Hashtable)list[i]);
            }
            return users;
        }

        private static User ConvertFromHashtable(Hashtable table)
        {
            // A field with no matching key keeps the default set here and by the constructor, such
            // as the empty friends array.
            var user = new User();
            // A missing key or a non-string value leaves the field null, because the Hashtable
            // lookup returns null and the as cast gives null for other types.
            user._id = table["id"] as string;
            user._nickname = table["nickname"] as string;
            user._displayName = table["displayName"] as string;
            user._region = table["region"] as string;
            user._subRegion = table["subRegion"] as string;
            user._language = table["language"] as string;
            user._timeZone = table["timeZone"] as string;
            user._aboutMe = table["aboutMe"] as string;
            user._birthday = table["birthday"] as string;
            user._profileUrl = table["profileUrl"] as string;
            user._gender = table["gender"] as string;
            user._bloodType = table["bloodType"] as string;
            user._userHash = table["userHash"] as string;
            user._userType = table["userType"] as string;

            // MiniJSON returns numbers as doubles, so they are unboxed as double and then
            // truncated toward zero: 2.0 becomes 2 and 2.9 would become 2. A missing key leaves 0.
            if (table.ContainsKey("userGrade")) {
                user._userGrade = (int)(double)table["userGrade"];
            }

            if (table.ContainsKey("age")) {
                user._age = (int)(double)table["age"];
            }

            // Booleans are unboxed directly, so the value must be JSON true or false; a missing
            // key leaves false.
            if (table.ContainsKey("hasThisApplication")) {
                user._hasThisApplication = (bool)table["hasThisApplication"];
            }

            // authenticated comes only from the JSON; nothing here checks the live login state.
            if (table.ContainsKey("authenticated")) {
                user._authenticated = (bool)table["authenticated"];
            }

            return user;
        }
    }
}
