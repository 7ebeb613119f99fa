/*
 * Signs a player in through an HTTP account service, then trades the account identity for a token
 * and an ID from a second service, driving a login UI along the way. The static Create builds a
 * GameObject carrying the nested Norvelin component. The base Login method calls the overridable
 * init step, records the current ID, and then calls the overridable login step. In Norvelin,
 * account requests are wrapped as JSON and encrypted; a reply that carries a user ID starts a
 * chain of coroutines (token request, then ID request, then the login-finish event). Results go
 * through XYAuthResult, which picks the UI window, while is_done, is_failed and AutoLoginCanceled
 * are state read across these coroutines.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

using System.Security.Cryptography;

using UnityEngine;

using UnityEngine.Networking;
using UnityEngine.UI;

namespace com {
	namespace garnorex {
		namespace auth {
			/// <summary>
			/// Base component whose virtual members return empty strings or do nothing. Subclasses
			/// override the init and login steps and the identity getters, and the base raises its
			/// events through the protected On... methods.
			/// </summary>
			public class GarnorexAuth : MonoBehaviour {
				/// <summary>
				/// Implementation returned by Create. It keeps the credentials and the identities
				/// earned during a login in instance fields, restores saved credentials in Awake,
				/// and reports outcomes through XYAuthResult.
				/// </summary>
				public class Norvelin : GarnorexAuth {

					/// <summary>
					/// Base URL for the account requests. The uri constant is appended directly,
					/// and no separator is inserted between the host value and "game/".
					/// </summary>
					static readonly string URL_NORVELIN_AUTH_SERVER = "http://" + GameConstants.WebAPIHttpHost + "game/";

					const string PARAM_USER_ID = "userid";

					const string PARAM_USER_PASSWORD = "userpwd";

					const string PARAM_TOKEN = "token";

                    const string PARAM_ERROR_CODE = "errcode";

					const string PARAM_GAME_ID = "gameid";

					const string PARAM_DATA = "data";

                    const string PARAM_PHONE = "mobilephone";

                    const string PARAM_DEVICE_ID = "deviceid";

                    const string PARAM_VERIFY_CODE = "verifycode";

                    const string PARAM_WECHAT_OPEN_ID = "openid";

                    const string PARAM_WECHAT_CODE = "code";

                    const string PARAM_WECHAT_NICKNAME = "nickname";

                    const string URI_REGISTER = "register";

                    const string URI_SEND_CERIFY_CODE = "sendVerifyCode";

					const string URI_LOGIN = "login";

                    const string URI_VALIDATE = "validate";

                    const string URI_MODIFY_PASSWORD = "modifypwd";

                    const string URI_WECHAT_GET_OPEN_ID = "wechatopenid";
                    
                    const string HASH_STRING = "YOUR_HASH_STRING";

					/// <summary>
					/// Base URL for the token and ID requests. It has no "game/" segment; the
					/// endpoint name, a slash and the argument are appended to it.
					/// </summary>
					static readonly string URL_GARNOREX_AUTH_SERVER = "http://" + GameConstants.WebAPIHttpHost;

					const string URI_PLATFORM_ID = "gid";

					const string URI_HASH_DATA = "hash";

					const string URI_GARNOREX_TOKEN = "at";

					const string URI_GET_GARNOREX_TOKEN = "getAuth";

          const string URI_GET_GARNOREX_ID = "getAsoid";

          /// <summary>
          /// Prefix used by distributionFullId while a Norvelin user ID is set; the WeChat code
          /// below is used otherwise.
          /// </summary>
          const string NORVELIN_DISTRIBUTION_CODE = "norvelinpf";

					const string WECHAT_DISTRIBUTION_CODE = "wechat";

					/// <summary>
					/// Store that Awake reads the saved credentials from and that the login paths
					/// write back to.
					/// </summary>
					AccountData m_accountData;

					string m_NorvelinUserName;

					string m_NorvelinPassword;

					string m_NorvelinID;

					string m_NorvelinToken;

					string m_WechatOpenID;

					string m_WechatNickname;

					XYAuthUI m_XYAuthUI;

					/// <summary>
					/// Converted with Convert.ToInt32 in the POST bodies, so it must stay a numeric
					/// string or those coroutines throw before sending.
					/// </summary>
					string m_GameID = "00000000";

					/// <summary>
					/// A fresh GUID is drawn for each component instance and is not saved, so every
					/// newly created component sends a different device ID.
					/// </summary>
					string m_DeviceID = "Norvelin-" + Guid.NewGuid().ToString();

					/// <summary>
					/// Set from the token response, and then passed on as the argument of the ID
					/// request.
					/// </summary>
					string _garnorexToken;

					/// <summary>
					/// Returns the Norvelin user ID once a login has produced one; otherwise it
					/// falls back to the WeChat open ID, so both login paths share one identity
					/// slot.
					/// </summary>
					public override string distributionID {
						get {
							return string.IsNullOrEmpty(m_NorvelinID) ? m_WechatOpenID : m_NorvelinID;
						}
					}

					/// <summary>
					/// Holds the body of the ID response. garnorexID reads it, and
					/// OnResponseGarnorexAuthGetId compares it before and after assignment to tell
					/// whether the account changed.
					/// </summary>
					public string garnorexPasscord { get; protected set; }

					public override string garnorexID {
						get {
							return garnorexPasscord;
						}
					}

					public override string garnorexToken {
						get {
							return _garnorexToken;
						}
					}

					/// <summary>
					/// Returns the Norvelin token when set, else the WeChat nickname, mirroring the
					/// choice in distributionID.
					/// </summary>
					public override string distributionToken {
						get {
							return string.IsNullOrEmpty(m_NorvelinToken) ? m_WechatNickname : m_NorvelinToken;
						}
					}

					public override string XYAuthGameID {
						get {
							return m_GameID;
						}
					}

          /// <summary>
          /// Builds "type/id" for the token request. Example: m_NorvelinID "12345" yields
          /// "norvelinpf/12345"; with no Norvelin ID and open ID "abc" it yields "wechat/abc". The
          /// prefix and distributionID test the same field, so the prefix always matches the ID
          /// source.
          /// </summary>
          public virtual string distributionFullId {
            get {
              string temp = "{0}/{1}";
              string distrubutionType = string.IsNullOrEmpty(m_NorvelinID) ? WECHAT_DISTRIBUTION_CODE : NORVELIN_DISTRIBUTION_CODE;
              string distrubutionID = distributionID;
              return string.Format(temp, distrubutionType, distrubutionID);
            }
          }

					/// <summary>
					/// Runs when Create adds the component, so the saved credentials and the UI
					/// exist before Login reaches GarnorexAccountAndMobileLogin. The UI starts
					/// hidden, and each window coroutine activates it.
					/// </summary>
					protected virtual void Awake() {
						m_accountData = new AccountData();
						m_NorvelinUserName = m_accountData.NorvelinUserName;
						m_NorvelinPassword = m_accountData.NorvelinPassword;
						m_WechatOpenID = m_accountData.WechatOpenID;
						m_WechatNickname = m_accountData.WechatNickname;
						m_XYAuthUI = XYAuthUI.Create();
						m_XYAuthUI.gameObject.SetActive(false);
						m_XYAuthUI.AuthService = this;
					}

					/// <summary>
					/// Turns true only in OnResponseGarnorexAuthGetId, after the ID response
					/// succeeds.
					/// </summary>
					public bool IsDone {
						get {
							return is_done;
						}
					}

					/// <summary>
					/// Every assignment to is_failed in this class sets true, starting with the
					/// init step, so this reads true during and after any login; IsDone is what
					/// separates a finished login.
					/// </summary>
					public bool IsFailed {
						get {
							return is_failed;
						}
					}

					/// <summary>
					/// Called first by the base Login. It resets the flags for a new attempt and
					/// uses none of its arguments.
					/// </summary>
					protected override void GarnorexAccountAndMobileInit(string lang, string title, string officialWebUrl, string contactWebUrl) {
						is_done = false;
						is_failed = true;
					}

					/// <summary>
					/// Picks the entry path from the loaded credentials. If the Norvelin username
					/// and password are both empty, it shows the WeChat countdown when any WeChat
					/// data is saved, and the selection window when none is. If either Norvelin
					/// field is set it goes to the Norvelin countdown, which stops early unless
					/// both are set.
					/// </summary>
					protected override void GarnorexAccountAndMobileLogin(bool isPortrait = false) {
						if (string.IsNullOrEmpty(m_NorvelinUserName) && string.IsNullOrEmpty(m_NorvelinPassword)) {
							if (string.IsNullOrEmpty(m_WechatOpenID) && string.IsNullOrEmpty(m_WechatNickname)) {
								StartCoroutine(XYAuthLoginWindow((bool result) => {
								}));
							} else {
								StartCoroutine(XYAuthWechatLoginWindow(true));
							}
						} else {
							StartCoroutine(XYAuthAutoLoginWindow());
						}
					}

					/// <summary>
					/// Every assignment, to either value, calls CleanLocalAccountData before
					/// storing the flag. This includes the countdown coroutines setting it to false
					/// as they start. The network callbacks and the token loop drop their work
					/// while it is true.
					/// </summary>
					public bool AutoLoginCanceled {
						get {
							return m_AutoLoginCanceled;
						}
						set {
							m_accountData.CleanLocalAccountData();
							m_AutoLoginCanceled = value;
						}
					}


					bool is_done;
					bool is_failed;

					bool m_AutoLoginCanceled;


					/// <summary>
					/// Shows the saved username for a countdown, then logs in with the saved
					/// credentials. The timer steps 0, 0.5 … 2.5, giving six waits of 0.5 s (three
					/// seconds), with a cancel check before each wait and one after the last. A
					/// cancel ends the coroutine without sending a request.
					/// </summary>
					private IEnumerator XYAuthAutoLoginWindow() {
						float START_TIME = 3f;
						float timer = 0.0f;
						m_XYAuthUI.gameObject.SetActive(true);

						// Reached when only one credential is saved, which the && test in
						// GarnorexAccountAndMobileLogin lets through. The UI is left active with
						// no window opened.
						if (string.IsNullOrEmpty(m_NorvelinUserName) ||
						string.IsNullOrEmpty(m_NorvelinPassword)) {
							yield break;
						}

						m_XYAuthUI.OpenLoginStartWin(m_NorvelinUserName, true);
						AutoLoginCanceled = false;
						timer = 0.0f;

						while (timer < START_TIME) {
							if (AutoLoginCanceled) {
								yield break;
							}

							timer += 0.5f;

							yield return new WaitForSeconds(0.5f);
						}

						if (AutoLoginCanceled) {
							yield break;
						}

						// Passing _save true keeps the stored data and saves the credentials again
						// once the reply decrypts to a dictionary.
						XYAuthLogin(m_NorvelinUserName, m_NorvelinPassword, true);
					}

					/// <summary>
					/// Opens the selection window and ends in the same frame.
					/// </summary>
					private IEnumerator XYAuthLoginWindow(System.Action<bool> result) {
						m_XYAuthUI.gameObject.SetActive(true);
						m_XYAuthUI.OpenSelectWin();
						yield break;
					}

					/// <summary>
					/// Same countdown as the Norvelin one, but keyed on the saved WeChat fields;
					/// _auto is passed to the start window. If the countdown runs out uncanceled,
					/// it skips the account service and goes straight to the token request. The
					/// request uses distributionFullId, which is "wechat/&lt;open ID&gt;" while no
					/// Norvelin user ID is set.
					/// </summary>
					private IEnumerator XYAuthWechatLoginWindow(bool _auto) {
						float START_TIME = 3f;
						float timer = 0.0f;

						m_XYAuthUI.gameObject.SetActive(true);

						if (string.IsNullOrEmpty(m_WechatOpenID) ||
						string.IsNullOrEmpty(m_WechatNickname)) {
							yield break;
						}

						m_XYAuthUI.OpenLoginStartWin(m_WechatNickname, _auto);
						AutoLoginCanceled = false;
						timer = 0.0f;

						while (timer < START_TIME) {
							if (AutoLoginCanceled) {
								yield break;
							}

							timer += 0.5f;
							yield return new WaitForSeconds(0.5f);
						}

						if (AutoLoginCanceled) {
							yield break;
						}

						StartCoroutine(CoroutinePost_GarnorexAuthGetToken(distributionFullId, OnResponseGarnorexAuthGetToken));
					}

					/// <summary>
					/// Registers a phone-number account and signs in with the reply. An empty name
					/// or password reports a register failure. Otherwise Int64.Parse runs, so a
					/// non-numeric username throws FormatException before any request. The
					/// credentials are copied into the fields before the request and stay set even
					/// if registration fails.
					/// </summary>
					public void RegisterAccount(string _userName, string _password, string _verifyCode) {
						if (string.IsNullOrEmpty(_userName)) {
							XYAuthResult(XYAuthResultCode.NorveLinAuthRegisterAccountFail);
							return;
						}

						if (string.IsNullOrEmpty(_password)) {
							XYAuthResult(XYAuthResultCode.NorveLinAuthRegisterAccountFail);
							return;
						}

						m_NorvelinUserName = _userName;

						m_NorvelinPassword = _password;

						Dictionary<string, object> postData = new Dictionary<string, object>();

						postData.Add(PARAM_PHONE, Int64.Parse(_userName));
						postData.Add(PARAM_USER_PASSWORD, _password);
            postData.Add(PARAM_DEVICE_ID, m_DeviceID);
            postData.Add(PARAM_VERIFY_CODE, _verifyCode);

						// Only a reply with result true and a body is parsed. A network or HTTP
						// failure reports nothing here.
						StartCoroutine(CoroutinePost(URI_REGISTER, postData, (bool result, string data) => {
							if (result == true && data != null) {
								Dictionary<string, object> deserializedData = MiniJSON.Json.Deserialize(data) as Dictionary<string, object>;
								if (deserializedData != null) {
									object errCodeData = null;
									// The error-code and data checks are independent, so a reply
									// carrying both reports a register failure and still processes
									// the data.
									if (deserializedData.TryGetValue(PARAM_ERROR_CODE, out errCodeData)) {
										DealErrorMsg(errCodeData);
										XYAuthResult(XYAuthResultCode.NorveLinAuthRegisterAccountFail);
									}
									object enData = null;
									// The data field is encrypted JSON. Once decrypted, a user ID
									// starts the token request and a token is stored. The
									// credentials are saved whenever the data field exists, even
									// if the decrypted text holds no user ID.
									if (deserializedData.TryGetValue(PARAM_DATA, out enData)) {
										string deData = AESHelper.Decrypt(enData.ToString());
										Dictionary<string, object> signature = MiniJSON.Json.Deserialize(deData) as Dictionary<string, object>;

										if (signature != null && signature.ContainsKey(PARAM_USER_ID)) {
											m_NorvelinID = signature[PARAM_USER_ID].ToString();
											StartCoroutine(CoroutinePost_GarnorexAuthGetToken(distributionFullId, OnResponseGarnorexAuthGetToken));
										}

										if (signature != null && signature.ContainsKey(PARAM_TOKEN)) {
											m_NorvelinToken = signature[PARAM_TOKEN].ToString();
										}

                    m_accountData.SaveNorvelinUserName(m_NorvelinUserName);
                    m_accountData.SaveNorvelinPassword(m_NorvelinPassword);
                  } else {
                    XYAuthResult(XYAuthResultCode.NorveLinAuthRegisterAccountFail);
                  }
                }
              }
            }));
          }

					/// <summary>
					/// Requests a verification code for a phone number; Int64.Parse throws on
					/// non-numeric input. A reply with an error code reports a send failure. A
					/// clean reply and a failed request both report nothing.
					/// </summary>
					public void SendVerifyCode(string _userName) {
						Dictionary<string, object> postData = new Dictionary<string, object>();
						postData.Add(PARAM_PHONE, Int64.Parse(_userName));

						StartCoroutine(CoroutinePost(URI_SEND_CERIFY_CODE, postData, (bool result, string data) => {
							if (result == true && data != null) {
								Dictionary<string, object> deserializedData = MiniJSON.Json.Deserialize(data) as Dictionary<string, object>;
								object codeData = null;
								if (deserializedData != null && deserializedData.TryGetValue(PARAM_ERROR_CODE, out codeData)) {
                  DealErrorMsg(codeData);
                  XYAuthResult(XYAuthResultCode.NorveLinAuthSentVerifyCodeFail);
                }
              }
            }));
          }

					/// <summary>
					/// Logs in with a phone number and password. With _save false it first clears
					/// the stored account data, and it saves the credentials after a reply only
					/// when _save is true. Empty input reports a login-input failure before
					/// Int64.Parse runs.
					/// </summary>
					public void XYAuthLogin(string _userName, string _password, bool _save) {
						if (_save == false) {
							m_accountData.CleanLocalAccountData();
						}

						if (string.IsNullOrEmpty(_userName) || string.IsNullOrEmpty(_password)) {
							XYAuthResult(XYAuthResultCode.NorveLinAuthLoginInputFail);
							return;
						}
						m_NorvelinUserName = _userName;
						m_NorvelinPassword = _password;

						Dictionary<string, object> postData = new Dictionary<string, object>();

						postData.Add(PARAM_PHONE, Int64.Parse(_userName));
						postData.Add(PARAM_USER_PASSWORD, _password);
						postData.Add(PARAM_DEVICE_ID, m_DeviceID);

						StartCoroutine(CoroutinePost(URI_LOGIN, postData, (bool result, string data) => {
							// A cancel made while the request was in flight drops the reply
							// entirely, failures included.
							if (AutoLoginCanceled) {
								return;
							}

							if (result == true && data != null) {
								Dictionary<string, object> deserializedData = MiniJSON.Json.Deserialize(data) as Dictionary<string, object>;
								if (deserializedData != null) {
									object errCodeData = null;
									// As in registration, an error code reports a failure but does
									// not stop the data from being used.
									if (deserializedData.TryGetValue(PARAM_ERROR_CODE, out errCodeData)) {
										DealErrorMsg(errCodeData);
										XYAuthResult(XYAuthResultCode.NorveLinAuthGetIDFail);
									}

									object enData = null;
									if (deserializedData.TryGetValue(PARAM_DATA, out enData)) {
										string deData = AESHelper.Decrypt(enData.ToString());
										Dictionary<string, object> signature = MiniJSON.Json.Deserialize(deData) as Dictionary<string, object>;
									
										// Saving happens only inside this block, so credentials
										// are stored only when the data decrypts to a dictionary,
										// with or without a user ID.
										if (signature != null) {
											if (signature.ContainsKey(PARAM_USER_ID)) {
												m_NorvelinID = signature[PARAM_USER_ID].ToString();
												StartCoroutine(CoroutinePost_GarnorexAuthGetToken(distributionFullId,OnResponseGarnorexAuthGetToken));
											}

											if (signature.ContainsKey(PARAM_TOKEN)) {
												m_NorvelinToken = signature[PARAM_TOKEN].ToString();
											}

                      if (_save) {
                        m_accountData.SaveNorvelinUserName(m_NorvelinUserName);
                        m_accountData.SaveNorvelinPassword(m_NorvelinPassword);
                      }
				    				}
                  }
                }
              } else {
                // A network error, a non-200 status or an empty body reports the failure and marks
                // the attempt failed.
                XYAuthResult(XYAuthResultCode.NorveLinAuthGetIDFail);
                is_failed = true;
              }
            }));
          }

					/// <summary>
					/// Posts to the same login endpoint with a verification code added. Unlike
					/// XYAuthLogin, it does not check for empty input, store or save credentials,
					/// or read the cancel flag. An error code alone only goes to DealErrorMsg. A
					/// failure is reported when the data is not a dictionary or the request fails.
					/// </summary>
					public void LoginTokenWithVerifyCode(string _userName, string _password, string _verifyCode) {
						Dictionary<string, object> postData = new Dictionary<string, object>();

						postData.Add(PARAM_PHONE, Int64.Parse(_userName));
						postData.Add(PARAM_USER_PASSWORD, _password);
						postData.Add(PARAM_DEVICE_ID, m_DeviceID);
						postData.Add(PARAM_VERIFY_CODE, _verifyCode);

						StartCoroutine(CoroutinePost(URI_LOGIN, postData, (bool result, string data) => {
							if (result == true && data != null) {
								Dictionary<string, object> deserializedData = MiniJSON.Json.Deserialize(data) as Dictionary<string, object>;
								if (deserializedData != null) {
									object errCodeData = null;
									if (deserializedData.TryGetValue(PARAM_ERROR_CODE, out errCodeData)) {
                    DealErrorMsg(errCodeData);
                  }

                  object enData = null;
                  if (deserializedData.TryGetValue(PARAM_DATA, out enData)) {
                    string deData = AESHelper.Decrypt(enData.ToString());
                    Dictionary<string, object> signature = MiniJSON.Json.Deserialize(deData) as Dictionary<string, object>;

                    if (signature != null) {
                      if (signature.ContainsKey(PARAM_USER_ID)) {
                        m_NorvelinID = signature[PARAM_USER_ID].ToString();
                        StartCoroutine(CoroutinePost_GarnorexAuthGetToken(distributionFullId, OnResponseGarnorexAuthGetToken));
                      }

                      if (signature.ContainsKey(PARAM_TOKEN)) {
                        m_NorvelinToken = signature[PARAM_TOKEN].ToString();
                      }
                    } else {
                      XYAuthResult(XYAuthResultCode.NorveLinAuthLoginVerifyCodeFail);
                    }
                  }
                }
              } else {
                XYAuthResult(XYAuthResultCode.NorveLinAuthLoginVerifyCodeFail);
              }
            }));
          }

					/// <summary>
					/// Gets the current activity from UnityPlayer and asks a native object whether
					/// WeChat is installed. It passes this GameObject's name and an app ID from
					/// XYPay. A false answer reports WechatLoginNotInstalled.
					/// </summary>
					public void WechatLogin() {
						AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
						AndroidJavaObject ac = up.GetStatic<AndroidJavaObject>("currentActivity");

						AndroidJavaObject wx = new AndroidJavaObject("getInstance");
						
						if(wx == null) {
							XYAuthResult(XYAuthResultCode.WechatLoginNotInstalled);
							return;
						}

						wx.CallStatic("initWeixin");

						if (wx.CallStatic<bool>("isWXAppInstalled", ac,gameObject.name,com.garnorex.pay.XYPay.m_WxAppID) == false) {
							XYAuthResult(XYAuthResultCode.WechatLoginNotInstalled);
						}
					}

          /// <summary>
          /// Takes a WeChat authorization code, where the literal "ERROR" marks failure. Any other
          /// code is exchanged for an open ID and nickname. These are saved and fed to the WeChat
          /// countdown with _auto false, which leads on to the token request.
          /// </summary>
          public void WechatLoginResult(string _code) {
						if (_code.Equals("ERROR")) {
							is_failed = true;
							XYAuthResult(XYAuthResultCode.WechatLoginGetCodeFailed);
							return;
						}
						
						// WechatLoginGetOpenID ends without calling back when the code is empty,
						// so an empty code reports nothing.
						StartCoroutine(WechatLoginGetOpenID(_code, (bool result, string data) => {
							if (result == true && data != null) {
								Dictionary<string, object> deserializedData = MiniJSON.Json.Deserialize(data) as Dictionary<string, object>;
								if (deserializedData != null) {
									object codeData = null;
									if (deserializedData.TryGetValue(PARAM_ERROR_CODE, out codeData)) {
										DealErrorMsg(codeData);
									}

									object openIDData = null;
									if (deserializedData.TryGetValue(PARAM_WECHAT_OPEN_ID, out openIDData)) {
										// This is a cast, not ToString, so a non-string value
										// throws InvalidCastException. A missing key leaves the
										// previous value, and that value is what gets saved below.
										m_WechatOpenID = (string)openIDData;
									}

									object nicknameData = null;
									if (deserializedData.TryGetValue(PARAM_WECHAT_NICKNAME, out nicknameData)) {
										m_WechatNickname = (string)nicknameData;
									}

						      m_accountData.SaveWechatOpenID(m_WechatOpenID);
									m_accountData.SaveWechatNickname(m_WechatNickname);
									StartCoroutine(XYAuthWechatLoginWindow(false));
                } else {
                  XYAuthResult(XYAuthResultCode.WechatLoginGetOpenIDFailed);
                }
              } else {
                XYAuthResult(XYAuthResultCode.WechatLoginGetOpenIDFailed);
              }
            }));
          }

					/// <summary>
					/// Changes the password for the phone number, sent under the userid key via
					/// Int64.Parse. A reply with an error code reports failure; one without reports
					/// success, which reopens the login input window. A failed request reports
					/// nothing.
					/// </summary>
					public void ModifyPWD(string _userName, string _password, string _verifyCode) {
						Dictionary<string, object> postData = new Dictionary<string, object>();
						
						postData.Add(PARAM_USER_ID, Int64.Parse(_userName));
            postData.Add(PARAM_USER_PASSWORD, _password);
            postData.Add(PARAM_VERIFY_CODE, _verifyCode);

						StartCoroutine(CoroutinePost(URI_MODIFY_PASSWORD, postData, (bool result, string data) => {
							if (result == true && data != null) {
								Dictionary<string, object> deserializedData = MiniJSON.Json.Deserialize(data) as Dictionary<string, object>;
								if (deserializedData != null) {
									object codeData = null;
									if (deserializedData.TryGetValue(PARAM_ERROR_CODE, out codeData)) {
										DealErrorMsg(codeData);
                    XYAuthResult(XYAuthResultCode.NorveLinAuthModfyPasswordFail);
                  } else {
                    XYAuthResult(XYAuthResultCode.NorveLinAuthModfyPasswordSuccessed);
                  }
                }
              }
            }));
          }

					/// <summary>
					/// Sends an account request. The payload is serialized to JSON, encrypted with
					/// AESHelper, and wrapped as {"gameid": int, "data": cipher text} in a JSON
					/// POST. The callback gets (false, error) on a network error, (true, body) on
					/// HTTP 200 with a non-empty body, and (false, null) otherwise. Callers
					/// therefore test both result and data.
					/// </summary>
					private IEnumerator CoroutinePost(string uri, Dictionary<string, object> data, Action<bool, string> func) {
						string PATCH_URL = URL_NORVELIN_AUTH_SERVER + uri;
						string jsonData = MiniJSON.Json.Serialize(data);
						string encryptData = AESHelper.Encrypt(jsonData);
						Dictionary<string, object> postData = new Dictionary<string, object>();

						postData.Add(PARAM_GAME_ID, Convert.ToInt32(m_GameID));
            postData.Add(PARAM_DATA, encryptData);

						string postJsonData = MiniJSON.Json.Serialize(postData);

						UnityWebRequest www = new UnityWebRequest(PATCH_URL, "POST");
						byte[] bodyRaw = new System.Text.UTF8Encoding().GetBytes(postJsonData);
						www.uploadHandler = new UploadHandlerRaw(bodyRaw);
						www.downloadHandler = new DownloadHandlerBuffer();
						www.SetRequestHeader("Content-Type", "application/json");
						yield return www.SendWebRequest();

						if (www.isNetworkError == true) {
							if (func != null) {
								func(false, www.error);
							}
						} else {
							if (www.responseCode == 200 && !string.IsNullOrEmpty(www.downloadHandler.text)) {
								if (func != null) {
									func(true, www.downloadHandler.text);
								}
							} else {
								if (func != null) {
									func(false, null);
								}
							}
						}

						yield break;
					}

					/// <summary>
					/// Requests a token with a GET to getAuth/&lt;garnorexUser&gt;. Every branch of
					/// the loop ends in break, so after the response it acts as one check. If
					/// is_done is already true it never calls back; a cancel also skips the
					/// callback. A 200 reply passes the body even if it is empty.
					/// </summary>
					public IEnumerator CoroutinePost_GarnorexAuthGetToken(string garnorexUser, Action<bool, string> func) {
            using (UnityWebRequest webRequest = UnityWebRequest.Get(URL_GARNOREX_AUTH_SERVER + URI_GET_GARNOREX_TOKEN + "/" + garnorexUser)) {
              webRequest.SetRequestHeader("Content-Type", "application/json");
              yield return webRequest.Send();

              while (!is_done) {
                if (AutoLoginCanceled) {
                  break;
                }
                if (webRequest.isNetworkError) {
                  if (func != null) {
                    func(false, webRequest.error);
                  }
                  break;
                } else {
                  if (webRequest.responseCode == 200) {
                    if (func != null) {
                      func(true, webRequest.downloadHandler.text);
                    }
                    break;
                  } else {
                    if (func != null) {
                      func(false, null);
                    }
                    break;
                  }
                }
              }
              yield break;
            }
          }

					/// <summary>
					/// First link of the chain after login. On success it stores the body as the
					/// token and requests the ID with it; a failure marks the attempt failed. A
					/// cancel drops the response.
					/// </summary>
					public void OnResponseGarnorexAuthGetToken(bool result, string response) {
						if (AutoLoginCanceled) {
							return;
						}

						if (result) {
							_garnorexToken = response;
							StartCoroutine(CoroutinePost_GarnoRexAuthGetId(response, OnResponseGarnorexAuthGetId));
						} else {
							is_failed = true;
							XYAuthResult(XYAuthResultCode.GarnorexAuthGetTokenFail);
						}
					}


					/// <summary>
					/// GET to getAsoid/&lt;token&gt; with the same three-way callback as the token
					/// request, but without the loop.
					/// </summary>
					public IEnumerator CoroutinePost_GarnoRexAuthGetId(string token, Action<bool, string> func) {
						using (UnityWebRequest webRequest = UnityWebRequest.Get(URL_GARNOREX_AUTH_SERVER + URI_GET_GARNOREX_ID + "/" + token)) {
							webRequest.SetRequestHeader("Content-Type", "application/json");
							yield return webRequest.Send();

							if (webRequest.isNetworkError) {
								if (func != null) {
									func(false, webRequest.error);
								}
							} else {
								if (webRequest.responseCode == 200) {
									if (func != null) {
										func(true, webRequest.downloadHandler.text);
									}
								} else {
									if (func != null) {
										func(false, null);
									}
								}
							}

							yield break;
						}
					}

					/// <summary>
					/// Last link of the chain. On success it stores the ID, sets IsDone, hides the
					/// UI and raises the login-finish event with SUCCESS and whether the ID
					/// changed. Example: "" before and "A1" after gives true; a repeat login
					/// returning "A1" gives false.
					/// </summary>
					public void OnResponseGarnorexAuthGetId(bool result, string response) {
						if (AutoLoginCanceled) {
							return;
						}

						if (result) {
							// Read before the assignment. This local, not the base lastGarnorexID
							// property, feeds the changed flag.
							string lastGarnorexID = garnorexID;
							garnorexPasscord = response;
							is_done = true;
							XYAuthResult(XYAuthResultCode.AllSuccessed);

							loginFinishHandler(AuthResultCode.SUCCESS, garnorexID != lastGarnorexID);
						} else {
							XYAuthResult(XYAuthResultCode.GarnorexAuthGetIDFail);
							is_failed = true;
						}
					}


					/// <summary>
					/// Exchanges a WeChat code for open ID data. Unlike CoroutinePost, the body
					/// {"gameid", "code"} is sent without encryption, with the same three-way
					/// callback.
					/// </summary>
					public IEnumerator WechatLoginGetOpenID(string _code, Action<bool, string> func) {
						if (string.IsNullOrEmpty(_code)) {
							yield break;
						}

						string PATCH_URL = URL_NORVELIN_AUTH_SERVER + URI_WECHAT_GET_OPEN_ID;
						Dictionary<string, object> postData = new Dictionary<string, object>();

						postData.Add(PARAM_GAME_ID, Convert.ToInt32(m_GameID));
						postData.Add(PARAM_WECHAT_CODE, _code);

						string postJsonData = MiniJSON.Json.Serialize(postData);

						UnityWebRequest www = new UnityWebRequest(PATCH_URL, "POST");
							byte[] bodyRaw = new System.Text.UTF8Encoding().GetBytes(postJsonData);
							www.uploadHandler = new UploadHandlerRaw(bodyRaw);
							www.downloadHandler = new DownloadHandlerBuffer();
							www.SetRequestHeader("Content-Type", "application/json");
							yield return www.SendWebRequest();

						if (www.isNetworkError == true) {
							if (func != null) {
								func(false, www.error);
							}
						} else {
							if (www.responseCode == 200 && !string.IsNullOrEmpty(www.downloadHandler.text)) {
								if (func != null) {
									func(true, www.downloadHandler.text);
								}
							} else {
								if (func != null) {
									func(false, null);
								}
							}
						}

						yield break;
					}

				/// <summary>
				/// Maps results to the UI. AllSuccessed hides the login UI, and a password-change
				/// success reopens the input window. Every other code, the WeChat ones included
				/// through default, marks the attempt failed and shows the error window with the
				/// enum name as its text.
				/// </summary>
				private void XYAuthResult(XYAuthResultCode _result) {
					switch(_result) {
						case XYAuthResultCode.AllSuccessed:
							if (m_XYAuthUI != null) {
								m_XYAuthUI.gameObject.SetActive(false);
							}
							break;
						case XYAuthResultCode.NorveLinAuthModfyPasswordSuccessed:
							if (m_XYAuthUI != null) {
								m_XYAuthUI.OpenLoginInputWin();
							}
							break;
						case XYAuthResultCode.NorveLinAuthLoginInputFail:
						case XYAuthResultCode.NorveLinAuthGetIDFail:
						case XYAuthResultCode.NorveLinAuthLoginVerifyCodeFail:
						case XYAuthResultCode.NorveLinAuthSentVerifyCodeFail:
						case XYAuthResultCode.NorveLinAuthRegisterAccountFail:
						case XYAuthResultCode.NorveLinAuthModfyPasswordFail:
						case XYAuthResultCode.GarnorexAuthGetTokenFail:
						case XYAuthResultCode.GarnorexAuthGetIDFail:
						default:
							is_failed = true;
							m_XYAuthUI.OpenLoginErrorWin(_result.ToString());
							break;
					}
				}

				/// <summary>
				/// XYAuthResult shows these names as error text, so renaming a member changes what
				/// the user sees.
				/// </summary>
				public enum XYAuthResultCode {
					AllSuccessed,
					NorveLinAuthLoginInputFail,
					NorveLinAuthGetIDFail,
					NorveLinAuthLoginVerifyCodeFail,
					NorveLinAuthSentVerifyCodeFail,
					NorveLinAuthRegisterAccountFail,
					NorveLinAuthModfyPasswordSuccessed,
					NorveLinAuthModfyPasswordFail,
					GarnorexAuthGetTokenFail,
					GarnorexAuthGetIDFail,
					WechatLoginNotInstalled,
					WechatLoginGetCodeFailed,
					WechatLoginGetOpenIDFailed,
				}


				/// <summary>
				/// Returns the SHA-1 of the UTF-8 bytes of str as 40 lowercase hex characters. The
				/// hasher is cleared and disposed before the digest is encoded.
				/// </summary>
				public string EncryptToSHA1(string str) {
					SHA1CryptoServiceProvider sha1Hasher = new SHA1CryptoServiceProvider();
					byte[] bytValue = Encoding.UTF8.GetBytes(str);
					byte[] bytHash = sha1Hasher.ComputeHash(bytValue);
					sha1Hasher.Clear();
					sha1Hasher.Dispose();
					return Encode(bytHash).ToString();
				}

				/// <summary>
				/// Writes two lowercase hex characters per byte; for example {0x0A, 0xFF} becomes
				/// "0aff". The mask and padding leave the "x2" output as it is.
				/// </summary>
				public static string Encode(byte[] data) {
					StringBuilder sb = new StringBuilder(data.Length * 2);
					for (int i = 0; i < data.Length; i++) {
						sb.Append((data[i] & 0xff).ToString("x2").PadLeft(2, '0'));
					}
					return sb.ToString();
				}

				public void DealErrorMsg(object codeData) {
				}
			}

			/// <summary>
			/// Forwards the overridable members to GarnorexAuthBinding_Android. The ID and token
			/// are read from the binding on every access rather than kept in fields.
			/// </summary>
			protected class Android : GarnorexAuth {
				protected override string GetAuthenticationState() {
					return GarnorexAuthBinding_Android.GetAuthenticationState();
				}

				protected override string GetAuthenticationType() {
					return GarnorexAuthBinding_Android.GetAuthenticationType();
				}

				public override string garnorexID {
					get {
						return GarnorexAuthBinding_Android.GetGarnorexId();
					}
				}

				public override string garnorexToken {
					get {
						return GarnorexAuthBinding_Android.GetGarnorexToken();
					}
				}

				protected override void SetOfficialSiteUrl(string url) {
					GarnorexAuthBinding_Android.SetOfficialSiteUrl(url);
				}

				protected override void SetContactSiteUrl(string url) {
					GarnorexAuthBinding_Android.SetContactSiteUrl(url);
				}

				public override void EnableContractUrl(string ruleUrl, string agreeUrl, string code) {
					GarnorexAuthBinding_Android.SetContractUrl(ruleUrl, agreeUrl, code);
				}

				protected override string CountryCode() {
					return GarnorexAuthBinding_Android.CountryCode();
				}

				public override void LoginByGoogleSignIn(string param, bool isOverwriteConfirmation = true, bool isDisplayError = true) {
					GarnorexAuthBinding_Android.LoginWithGoogleSignIn(param, isOverwriteConfirmation, isDisplayError);
				}

				public override void ShowGarnorexAccountMenu(bool isPortrait = false) {
					GarnorexAuthBinding_Android.ShowMenu();
				}

				public override void CheckToken() {
					GarnorexAuthBinding_Android.CheckToken();
				}

				public override void RefreshToken() {
					GarnorexAuthBinding_Android.RefreshToken();
				}

				public override void OverwritePasscode(string passcode, string platform) {
					GarnorexAuthBinding_Android.OverwritePasscode(passcode, platform);
				}

        public override void CloseGarnorexAccountMenu() {
         GarnorexAuthBinding_Android.ForceCloseMenu();
       }

       /// <summary>
       /// Initializes the binding with the language, this GameObject's name, an
       /// "Android/&lt;lang&gt;/" path (for "en", "Android/en/") and a fixed documents path ending
       /// in the platform separator. Assigning the two URL properties afterwards also forwards them
       /// to the binding through their setters.
       /// </summary>
       protected override void GarnorexAccountAndMobileInit(string lang, string title, string officialWebUrl, string contactWebUrl) {
					string documentsPath = "/storage/emulated/0/Android/data/com.example.game/files"
							+ System.IO.Path.DirectorySeparatorChar;

					GarnorexAuthBinding_Android.Initialize(
							lang,
							gameObject.name,
						"Android/" + lang + "/",
						documentsPath
					);

					officialSiteUrl = officialWebUrl;
					contactSiteUrl = contactWebUrl;
				}


				public override void OverwriteIntegrationApiServer(string serverDomain) {
					GarnorexAuthBinding_Android.OverwriteIntegrationApiServer(serverDomain);
				}

				protected override void GarnorexAccountAndMobileLogin(bool isPortrait = false) {
					GarnorexAuthBinding_Android.Login();
				}
			}

			/// <summary>
			/// Builds a new GameObject with a Norvelin component; AddComponent runs Norvelin.Awake
			/// before returning. Each call creates another object and another instance.
			/// </summary>
			public static GarnorexAuth Create() {
				GarnorexAuth result = null;
				result = new GameObject("au" + "th" + "_servi" + "ce").AddComponent<Norvelin>();
				return result;
			}

			/// <summary>
			/// authFrom and authType both convert strings from the overridable getters. Norvelin
			/// overrides neither, so it passes empty strings.
			/// </summary>
			public virtual AuthenticationFrom authFrom {
				get { return AuthenticationState.ToAuthenticationFrom(GetAuthenticationState()); }
			}

			protected virtual string GetAuthenticationState() {
				return string.Empty;
			}

			public virtual AuthenticationType authType {
				get { return AuthenticationState.ToAuthenticationType(GetAuthenticationType()); }
			}

			protected virtual string GetAuthenticationType() {
				return string.Empty;
			}

			public virtual string distributionID {
				get {
					return string.Empty;
				}
			}

			public virtual string distributionToken {
				get {
					return string.Empty;
				}
			}

			public virtual string XYAuthGameID {
				get {
					return string.Empty;
				}
			}

			public virtual string garnorexID {
				get {
					return string.Empty;
				}
			}

			public virtual string garnorexToken {
				get {
					return string.Empty;
				}
			}

			string _officialSiteUrl;

			/// <summary>
			/// The setter stores the value, then pushes it to the platform hook. The base hook does
			/// nothing; the Android one passes the value to the binding.
			/// </summary>
			public virtual string officialSiteUrl {
				get {
					return _officialSiteUrl;
				}

				set {
					_officialSiteUrl = value;
					SetOfficialSiteUrl(value);
				}
			}

			public virtual string countryCode {
				get { return CountryCode(); }
			}

			protected virtual string CountryCode() {
				return string.Empty;
			}

			protected virtual void SetOfficialSiteUrl(string url) {
			}

			string _contactSiteUrl;

			public virtual string contactSiteUrl {
				get {
					return _contactSiteUrl;
				}

				set {
					_contactSiteUrl = value;
					SetContactSiteUrl(value);
				}
			}

			protected virtual void SetContactSiteUrl(string url) {
			}

			public virtual void EnableContractUrl(string ruleUrl, string agreeUrl, string code) {
			
			}

			/// <summary>
			/// Snapshot of garnorexID taken by Login before the platform login starts. OnAuthFinish
			/// and OnLoginFinish compare against it to report a changed account.
			/// </summary>
			protected virtual string lastGarnorexID { get; set; }

			/// <summary>
			/// Order matters. Init runs first, so the platform is set up and Norvelin's flags are
			/// reset; then the ID snapshot is taken, then the login starts.
			/// </summary>
			public virtual void Login(string lang, string title, string officialWebUrl, string contactWebUrl) {
				GarnorexAccountAndMobileInit(lang, title, officialWebUrl, contactWebUrl);
				lastGarnorexID = garnorexID;
				GarnorexAccountAndMobileLogin();
			}

			public virtual void LoginByGoogleSignIn(string param, bool isOverwriteConfirmation = true, bool isDisplayError = true) {
			}

			public virtual void ShowGarnorexAccountMenu(bool isPortrait = false) {
			}

			public virtual void CheckToken() {
			}

			public virtual void RefreshToken() {
			}

			public virtual void OverwritePasscode(string passcode, string platform) {
			
			}

			public virtual void CloseGarnorexAccountMenu() {
			}

			protected  virtual void GarnorexAccountAndMobileInit(string lang, string title, string officialWebUrl, string contactWebUrl) {
			
			}

			public virtual void OverwriteIntegrationApiServer(string serverDomain) {
			}

			protected virtual void GarnorexAccountAndMobileLogin(bool isPortrait = false) {
			}


			/// <summary>
			/// Add and remove run a lock-free loop. Each reads the current delegate, builds the
			/// combined or reduced one, and swaps it in with CompareExchange only if the field
			/// still holds what was read. If the field changed meanwhile, the loop retries with the
			/// newer value, so concurrent subscriptions are not lost. The events below use the same
			/// pattern.
			/// </summary>
			public virtual event Action<AuthResultCode, bool> onAuthFinishEvent {
				add {
					Action<AuthResultCode, bool> onev, comp;
					onev = authFinishHandler;

					do {
						comp = onev;
						onev = System.Threading.Interlocked.CompareExchange<Action<AuthResultCode, bool>>(ref authFinishHandler, (Action<AuthResultCode, bool>)Delegate.Combine(comp, value), onev);
					} while (onev != comp);
				}

				remove {
					Action<AuthResultCode, bool> onev, comp;
					onev = authFinishHandler;

					do {
						comp = onev;
						onev = System.Threading.Interlocked.CompareExchange<Action<AuthResultCode, bool>>(ref authFinishHandler, (Action<AuthResultCode, bool>)Delegate.Remove(comp, value), onev);
					} while (onev != comp);
				}
			}

			Action<AuthResultCode, bool> authFinishHandler;

			/// <summary>
			/// Converts the raw result string and compares against the snapshot from Login to flag
			/// a changed account. The handler runs only when someone has subscribed.
			/// </summary>
			protected virtual void OnAuthFinish(string result) {
				AuthResultCode authResult = AuthenticationState.ToAuthResultCode(result);
				bool beNew = lastGarnorexID != garnorexID;
				if (authFinishHandler != null)
					authFinishHandler(authResult, beNew);
			}

			public virtual event Action<AuthResultCode, bool> onLoginFinishEvent {
				add {
					Action<AuthResultCode, bool> onev, comp;
					onev = loginFinishHandler;

					do {
						comp = onev;
						onev = System.Threading.Interlocked.CompareExchange<Action<AuthResultCode, bool>>(ref loginFinishHandler, (Action<AuthResultCode, bool>)Delegate.Combine(comp, value), onev);
					} while (onev != comp);
				}

				remove {
					Action<AuthResultCode, bool> onev, comp;
					onev = loginFinishHandler;

					do {
						comp = onev;
						onev = System.Threading.Interlocked.CompareExchange<Action<AuthResultCode, bool>>(ref loginFinishHandler, (Action<AuthResultCode, bool>)Delegate.Remove(comp, value), onev);
					} while (onev != comp);
				}
			}

			Action<AuthResultCode, bool> loginFinishHandler;

			/// <summary>
			/// Base login-finish report with SUCCESS. Norvelin invokes the handler directly
			/// instead, with its own changed flag.
			/// </summary>
			protected virtual void OnLoginFinish() {
				bool beNew = lastGarnorexID != garnorexID;
				if (loginFinishHandler != null)
					loginFinishHandler(AuthResultCode.SUCCESS, beNew);
			}

			public virtual event Action<bool> onCheckTokenEvent {
				add {
					Action<bool> onev, comp;
					onev = checkTokenHandler;

					do {
						comp = onev;
						onev = System.Threading.Interlocked.CompareExchange<Action<bool>>(ref checkTokenHandler, (Action<bool>)Delegate.Combine(comp, value), onev);
					} while (onev != comp);
				}

				remove {
					Action<bool> onev, comp;
					onev = checkTokenHandler;

					do {
						comp = onev;
						onev = System.Threading.Interlocked.CompareExchange<Action<bool>>(ref checkTokenHandler, (Action<bool>)Delegate.Remove(comp, value), onev);
					} while (onev != comp);
				}
			}

			Action<bool> checkTokenHandler;

			/// <summary>
			/// Convert.ToBoolean accepts "true" or "false" in any letter case, gives false for
			/// null, and throws FormatException for other text.
			/// </summary>
			protected virtual void OnCheckToken(string isValid) {
				bool valid = Convert.ToBoolean(isValid);
				if (checkTokenHandler != null)
					checkTokenHandler(valid);
			}

			public virtual event Action<bool> onRefreshTokenEvent {
				add {
					Action<bool> onev, comp;
					onev = refreshTokenHandler;

					do {
						comp = onev;
						onev = System.Threading.Interlocked.CompareExchange<Action<bool>>(ref refreshTokenHandler, (Action<bool>)Delegate.Combine(comp, value), onev);
					} while (onev != comp);
				}

				remove {
					Action<bool> onev, comp;
					onev = refreshTokenHandler;

					do {
						comp = onev;
						onev = System.Threading.Interlocked.CompareExchange<Action<bool>>(ref refreshTokenHandler, (Action<bool>)Delegate.Remove(comp, value), onev);
					} while (onev != comp);
				}
			}

			Action<bool> refreshTokenHandler;

			/// <summary>
			/// Same conversion rules as OnCheckToken.
			/// </summary>
			protected virtual void OnRefreshToken(string isValid) {
				bool valid = Convert.ToBoolean(isValid);
				if (refreshTokenHandler != null)
					refreshTokenHandler(valid);
			}

			public virtual event Action onCloseMenuEvent {
				add {
					Action onev, comp;
					onev = closeMenuHandler;

					do {
						comp = onev;
						onev = System.Threading.Interlocked.CompareExchange<Action>(ref closeMenuHandler, (Action)Delegate.Combine(comp, value), onev);
					} while (onev != comp);
				}

				remove {
					Action onev, comp;
					onev = closeMenuHandler;

					do {
						comp = onev;
						onev = System.Threading.Interlocked.CompareExchange<Action>(ref closeMenuHandler, (Action)Delegate.Remove(comp, value), onev);
					} while (onev != comp);
				}
			}

			Action closeMenuHandler;

			protected virtual void OnCloseMenu() {
				if (closeMenuHandler != null)
					closeMenuHandler();
			}

			public virtual event Action<string> onOtherInfoEvent {
				add {
					Action<string> onev, comp;
					onev = otherInfoHandler;

					do {
						comp = onev;
						onev = System.Threading.Interlocked.CompareExchange<Action<string>>(ref otherInfoHandler, (Action<string>)Delegate.Combine(comp, value), onev);
					} while (onev != comp);
				}

				remove {
					Action<string> onev, comp;
					onev = otherInfoHandler;

					do {
						comp = onev;
						onev = System.Threading.Interlocked.CompareExchange<Action<string>>(ref otherInfoHandler, (Action<string>)Delegate.Remove(comp, value), onev);
					} while (onev != comp);
				}
			}

			Action<string> otherInfoHandler;

			/// <summary>
			/// Forwards the info string only when a handler is subscribed.
			/// </summary>
			protected virtual void OnOtherEvent(string info) {
				if (otherInfoHandler == null)
					return;

				otherInfoHandler(info);
				return;
			}
		}
	}
}
}
