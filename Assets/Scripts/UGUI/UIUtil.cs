/*
 * Provides UI helpers. Prefabs are loaded from Resources and placed under UIManager layers, and
 * coroutines fade a CanvasGroup in or out with a uTools alpha tween. Text helpers turn NGUI-style
 * bracket color tags into Unity rich text and truncate or page strings to fit a Text rect,
 * measuring through its TextGenerator. Wakeup activates an object and then runs Display, while
 * Sleep runs Hide and only then deactivates the object. The enableNGUI setter switches the NGUI
 * cameras and the UIManager object to opposite states.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using uTools;

namespace UGUI
{
	/// <summary>
	/// UI扱いのUtilityを集めたクラス
	/// </summary>
	public class UIUtil
	{
		public static readonly Color DefaultTintColor      = new Color( 0f, 0f, 0f, 0.6f );
		public static readonly Color DefaultSelectColor    = new Color( 1f, 1f, 1f, 1f );
		public static readonly Color DefaultNonSelectColor = new Color( 0.8f, 0.8f, 0.8f, 1f );
		/// <summary>
		/// Color is a struct, so this field holds its own copy of the select color's value.
		/// </summary>
		public static readonly Color DefaultAvailableColor  = DefaultSelectColor;
		public static readonly Color DefaultUnavailableColor = new Color( 0.5f, 0.5f, 0.5f, 1f );
		public static readonly Color DefaultBlurColor = new Color( 0.55f, 0.55f, 0.55f, 1f );
	
		public const float DefaultFadeSec = 0.4f;
		public static readonly Vector2 minCanvasSize = new Vector2( 1920, 1080 );
	
		public static GameObject CreateUI( string path )
		{
			return CreateUI( path, null );
		}
	
		public static GameObject CreateUI( string path, UIManager.Layer layer )
		{
			// Needs UIManager.instance to exist; the layer only chooses which parent Transform the
			// overload below uses.
			Transform parent = UIManager.instance.GetLayer( layer );
			return CreateUI( path, parent );
		}
	
		public static GameObject CreateUI( string path, Transform parent )
		{
			GameObject prefab = Resources.Load<GameObject>( path );
			// A missing prefab gives null instead of an error, so callers must check the result.
			if ( !prefab )
			{
				return null;
			}
		
			GameObject uiObject = UnityEngine.Object.Instantiate( prefab ) as GameObject;
			if ( parent )
			{
				// Passing false keeps the prefab's local RectTransform layout instead of
				// preserving its world position under the new parent.
				uiObject.transform.SetParent( parent, false);
			}
		
			return uiObject;
		}
		/// <summary>
		/// This form does no parenting itself; it hands the panel to UIManager.RegistUI for the
		/// given layer.
		/// </summary>
		public static T CreateUI<T>( string path, UIManager.Layer layer )where T : UIPanel
		{
			GameObject prefab = Resources.Load<GameObject>( path );
			if ( !prefab )
			{
				return null;
			}
			
			GameObject uiObject = UnityEngine.Object.Instantiate( prefab ) as GameObject;
			T panel = uiObject.GetComponent<T>();
			UIManager.instance.RegistUI( layer, panel );
			return panel;
		}
		
		public static void DestroyUI( GameObject ui )
		{
			UnityEngine.Object.Destroy( ui );
		}
		
		// Fade //
		public static IEnumerator Display( GameObject obj, float fadeSec = DefaultFadeSec )
		{
			yield return Display( null, obj, fadeSec );
		}
	
		public static IEnumerator Display( System.Action callBack, GameObject obj, float fadeSec = DefaultFadeSec )
		{
			CanvasGroup group = obj.CanvasGroup();
			// Raycasts stay blocked for the whole fade, so the object takes no input
			// mid-transition; Display re-enables them only after the fade finishes.
			group.blocksRaycasts = false;
			yield return Fade( true, obj, fadeSec );
			group.blocksRaycasts = true;
			if ( callBack != null )
			{
				callBack();
			}
		}
		
		public static IEnumerator Hide( GameObject obj, float fadeSec = DefaultFadeSec )
		{
			yield return Hide( null, obj, fadeSec );
		}
	
		public static IEnumerator Hide( System.Action callBack, GameObject obj, float fadeSec = DefaultFadeSec )
		{
			CanvasGroup group = obj.CanvasGroup();
			// Hide leaves raycasts blocked when it finishes; only a later Display turns them back
			// on.
			group.blocksRaycasts = false;
			yield return Fade( false, obj, fadeSec );
			if ( callBack != null )
			{
				callBack();
			}
		}
		public static IEnumerator Wakeup( GameObject obj, float fadeSec = DefaultFadeSec )
		{
			yield return Wakeup( null, obj, fadeSec );
		}
	
		public static IEnumerator Wakeup( System.Action callBack, GameObject obj, float fadeSec = DefaultFadeSec )
		{
			// The object is activated before the fade starts, because the alpha tween component
			// only updates on an active object.
			obj.SetActive( true );
			yield return Display( callBack, obj, fadeSec );
		}
		
		public static IEnumerator Sleep( GameObject obj, float fadeSec = DefaultFadeSec )
		{
			yield return Sleep( null, obj, fadeSec );
		}
	
		public static IEnumerator Sleep( System.Action callBack, GameObject obj, float fadeSec = DefaultFadeSec )
		{
			yield return Hide( callBack, obj, fadeSec );
			// Deactivation comes after both the fade and the callback have run.
			obj.SetActive( false );
		}
		
		public static IEnumerator Fade( bool fadeIn, GameObject obj, float fadeSec )
		{
			uTools.TweenAlpha tween;
			if( fadeIn )
			{
				tween = uTools.TweenAlpha.Begin( obj, 0f, 1f, fadeSec );
			}
			else
			{
				tween = uTools.TweenAlpha.Begin( obj, 1f, 0f, fadeSec );
			}
			
			// Waits until the tween disables itself at the end, or until it is destroyed, which
			// Unity's null check on the destroyed component also ends.
			yield return new WaitWhile( () => { return ( tween && tween.enabled ); } );
		}
		
		// Text //
		static System.Text.RegularExpressions.Regex nguiColorTag = new System.Text.RegularExpressions.Regex( @"\[[0-9|A-F]{6}\]" );
		static System.Text.RegularExpressions.Regex nguiColorSymbol = new System.Text.RegularExpressions.Regex( @"\[-\]" );
		
		public static string GetMessageStripNGUIColorCode( string origin )
		{
			// Strips every six-hex-digit bracket tag together with every [-] closer and leaves the
			// plain text.
			string str = nguiColorTag.Replace( origin, string.Empty );
			str = nguiColorSymbol.Replace( str, string.Empty );
			return str;
		}
		
		public static string GetModifiedMessage( string origin )
		{
			// Turns the two-character sequence backslash-n into a real newline before the tags are
			// handled.
			string str = origin.Replace( @"\n", "\n" );
			
			if ( nguiColorTag.IsMatch( str ) )
			{
				string regularSymbol = @"[FFFFFF]";
				string unityColorSymbol = @"</color>";
				
				// Example: "[FF0000]a[-][00FF00]b" becomes "[FF0000]a[FFFFFF][00FF00]b", and after
				// the next step becomes "[FF0000]a</color>[00FF00]b"; an existing [FFFFFF] tag is
				// likewise treated as a closer.
				str = str.Replace( "[-]", regularSymbol );
				
				// [FFFFFF]を</color>に置き換え、残った色指定の数だけ</color>を補う
				string tmp = str;
				str = tmp.Replace( regularSymbol, unityColorSymbol );
				// Counts the closers by length difference divided by the 8-character tag; in the
				// example this is 1.
				int searchCount = ( (tmp.Length - tmp.Replace( regularSymbol, string.Empty ).Length) / regularSymbol.ToString().Length );
				
				// Once the closers have become </color>, every remaining '[' opens a tag; in the
				// example 2 opens minus 1 closer gives 1 appended </color>.
				int lpNum = str.Length - str.Replace( "[", string.Empty ).Length - searchCount;
				for (int i = 0; i < lpNum; ++i )
				{
					str += unityColorSymbol;
				}
				
				str = str.Replace( "[", "<color=#" );
				// Every '[' and ']' left is rewritten, so the example ends as
				// "<color=#FF0000>a</color><color=#00FF00>b</color>".
				str = str.Replace( "]", ">" );
			}
			
			return str;
		}
		
		// 表示しきれない場合は、表示できる範囲で末尾を「...」にして返す
		public static string GetTextWithEllipsis( Text text, string value )
		{
			string retString = null;
			TextGenerator generator = text.cachedTextGenerator;
			TextGenerationSettings settings = text.GetGenerationSettings(text.rectTransform.rect.size);
			generator.PopulateWithErrors(value, settings, text.gameObject);
			// This is the character count that fits the rect; with 20 characters and 12 visible,
			// the result is the first 9 characters plus "...", and Max keeps the cut at 0 when
			// fewer than 3 fit.
			int visibleCount = generator.characterCountVisible;
			retString = value;
			if ( value.Length > visibleCount )
			{
				retString = value.Substring( 0, Mathf.Max( visibleCount - 3, 0 ) );
				retString += "...";
			}
			
			return retString;
		}
		
		/// <summary>
		/// Splits the value into pages that each fit the Text rect. An unclosed color tag is closed
		/// at the end of its page and reopened at the start of the next.
		/// </summary>
		public static string[] GetSpritTexts( Text text, string value )
		{
			List<string> list = new List<string>();
			string remainingValue = value;
			string colorCode = string.Empty;
			while ( true )
			{
				if ( string.IsNullOrEmpty( remainingValue ) )
				{
					break;
				}
				
				// 最初が改行コードだったら削る
				remainingValue = remainingValue.TrimStart( '\n' );
				if ( string.IsNullOrEmpty( remainingValue ) )
				{
					break;
				}
				
				int visibleCount = GetTextCountVisible( text, remainingValue );
				// Ends the loop when nothing fits, since slicing zero characters would never
				// shorten the remaining text.
				if ( visibleCount <= 0 )
				{
					break;
				}
				
				// 切り出し開始
				string addString = remainingValue.Substring( 0, visibleCount );
				
				if ( !string.IsNullOrEmpty( colorCode ) )
				{
					// The carried tag is added after measuring, so visibleCount counts only the
					// page's own characters.
					addString = addString.Insert( 0, colorCode );
				}
				
				string tmpColorCode = string.Empty;
				int searchIndex = 0;
				while ( true )
				{
					// The lambda takes the found tag and the index of its '>', so each pass
					// resumes scanning after the last tag found.
					GetColorSpecifiedCode( ( code, index ) => { tmpColorCode = code; searchIndex = index; }, addString, searchIndex );
					// 指定タグが無くなったらいろいろ終了
					if ( string.IsNullOrEmpty( tmpColorCode ) )
					{
						if ( !string.IsNullOrEmpty( colorCode ) )
						{
							// 再指定のタグの終了がない場合は、終了タグを適当に挿入する
							if ( !IsColorEndCode( addString, 0 ) )
							{
								addString += "</color>";
							}
							else
							{
								colorCode = string.Empty;
							}
						}
						break;
					}
					
					// 指定タグが終わってない場合は、タグを次に引き継ぎ、文末にタグの終了コードを挿入する
					if ( !IsColorEndCode( addString, searchIndex ) )
					{
						colorCode = tmpColorCode;
						addString += "</color>";
						break;
					}
				}
				
				list.Add( addString );
				
				if ( remainingValue.Length > visibleCount )
				{
					// Advances by the raw character count that was measured; the carried tag never
					// changes this offset.
					remainingValue = remainingValue.Substring(visibleCount, remainingValue.Length - visibleCount);
				}
				else
				{
					break;
				}
				
			}
			
			return list.ToArray();
		}
		
		// 指定した文字列（value）から検索開始インデックス（searchIndex）から色指定の文字列を取得する
		private static void GetColorSpecifiedCode( System.Action<string, int> callBack, string value, int searchIndex )
		{
			// Reports ("", -1) when nothing is found. For "ab<color=#FF0000>x" from 0 it reports
			// the 15-character tag and index 16.
			if ( searchIndex < 0 || searchIndex >= value.Length )
			{
				callBack( string.Empty, -1 );
				return;
			}
			
			int startIndex = value.IndexOf( "<color=", searchIndex );
			if ( startIndex < 0 )
			{
				callBack( string.Empty, -1 );
				return;
			}
			
			int endIndex = value.IndexOf( ">", startIndex );
			if ( endIndex <= startIndex )
			{
				callBack( string.Empty, -1 );
				return;
			}
			
			int substractNum = (endIndex - startIndex)+1;
			callBack( value.Substring( startIndex, substractNum ), endIndex );
		}
		
		/// <summary>
		/// True if any &lt;/color&gt; starts at or after searchIndex; it does not pair the closer
		/// with a particular opening tag.
		/// </summary>
		private static bool IsColorEndCode( string value, int searchIndex )
		{
			if ( searchIndex < 0 || searchIndex >= value.Length )
			{
				return false;
			}
			
			int startIndex = value.IndexOf( "</color>", searchIndex );
			if ( startIndex < 0 )
			{
				return false;
			}
			
			return true;
		}
		
		private static int GetTextCountVisible( Text text, string value )
		{
			TextGenerator generator = text.cachedTextGenerator;
			TextGenerationSettings settings = text.GetGenerationSettings( text.rectTransform.rect.size );
			generator.PopulateWithErrors( value, settings, text.gameObject );
			int visibleCount = generator.characterCountVisible;
			return visibleCount;
		}
		
		public static void SetTextWithMultiLineBestFit( Text text, string value )
		{
			// 先に文字列の改行を考慮して中身を設定する（可能な範囲で文字列を小さくする）
			
			text.resizeTextForBestFit      = false;
			// Min and max are both set to the current fontSize, so the first measurement is taken
			// at full size with best fit off.
			text.resizeTextMaxSize         = text.fontSize;
			text.resizeTextMinSize         = text.resizeTextMaxSize;
			
			text.horizontalOverflow        = HorizontalWrapMode.Wrap;
			text.verticalOverflow          = VerticalWrapMode.Truncate;
			
			TextGenerator generator = text.cachedTextGenerator;
			TextGenerationSettings settings = text.GetGenerationSettings(text.rectTransform.rect.size);
			generator.PopulateWithErrors(value, settings, text.gameObject);

			// TextGenerationSettings is a struct, so the loop changes only this copy. Each pass
			// lowers the minimum size by 2 (for example 30, 28, 26) and measures again, until
			// every character is visible or the size reaches 0.
			while ( (value.Length > text.cachedTextGenerator.characterCountVisible) && (settings.resizeTextMinSize > 0) )
			{
				settings.resizeTextForBestFit = true;
				settings.resizeTextMinSize = Mathf.Max( settings.resizeTextMinSize - 2, 0 ); // 小さくできるところまで小さくする
				
				// 再度文字数の確認
				generator.PopulateWithErrors( value, settings, text.gameObject );
			}

			// 縮めた文字列を設定する
			text.resizeTextForBestFit = settings.resizeTextForBestFit;
			// Only the final minimum size and best-fit flag are copied back to the component.
			text.resizeTextMinSize    = settings.resizeTextMinSize;
			text.text = value;
		}
		
		public static void FitTextParentRect( Text text, bool fitVertical, bool fitHorizontal )
		{
			Vector2 size = text.transform.parent.RectTransform().Size();
			// 指定テキストが親の大きさに収まらないなら特に何もしない
			if ( (fitHorizontal && size.x <= text.preferredWidth)
					|| (fitVertical && size.y <= text.preferredHeight) )
			{
				// When the preferred size already reaches the parent on an axis being fitted, no
				// ContentSizeFitter is added.
				return;
			}
			
			ContentSizeFitter csFit = text.GetOrAddComponent<ContentSizeFitter>();
			csFit.horizontalFit = fitHorizontal ? ContentSizeFitter.FitMode.PreferredSize : ContentSizeFitter.FitMode.Unconstrained;
			csFit.verticalFit = fitVertical ? ContentSizeFitter.FitMode.PreferredSize : ContentSizeFitter.FitMode.Unconstrained;
		}
		
		// Texutre //
		// サイズを変更する
		public static void ResizeTexture( Texture2D texture, int width, int height )
		{
			// Blits the texture into a temporary render texture of the target size, then reads
			// those pixels back into the resized texture.
			RenderTexture save = RenderTexture.GetTemporary( width, height, 24 );
			Graphics.Blit( texture, save );

			RenderTexture savedRT = RenderTexture.active;
			RenderTexture.active = save;
			texture.Resize( width, height );
			texture.ReadPixels( new Rect( 0, 0, width, height ), 0, 0 );
			texture.Apply();

			// Restores the previously active render texture before releasing the temporary one.
			RenderTexture.active = savedRT;
			RenderTexture.ReleaseTemporary( save );
		}
		
		// UI・描画 //
		public static bool enableNGUI
		{
			get 
			{
				// The getter checks UICamera.currentCamera first and falls back to the camera
				// found for the UI layer. Both the Camera and its UICamera component must be
				// enabled.
				if (UICamera.currentCamera)
				{
					return UICamera.currentCamera.enabled && UICamera.currentCamera.GetComponent<UICamera>().enabled;
				}

				var uiCamera = UICamera.FindCameraForLayer(AvabelLayerMask.inst.UI );
				if (uiCamera)
				{
					return uiCamera.enabled && uiCamera.GetComponent<UICamera>().enabled;
				}
				return false;
			}
			set 
			{
				var ui = UICamera.FindCameraForLayer(AvabelLayerMask.inst.UI );
				if (ui)
				{
					ui.enabled = value;
					ui.GetComponent<UICamera>().enabled = value;
				}

				ui = UICamera.FindCameraForLayer( AvabelLayerMask.inst.FULLSCREEN_UI );
				if (ui)
				{
					ui.enabled = value;
					ui.GetComponent<UICamera>().enabled = value;
				}

				ui = UICamera.FindCameraForLayer( AvabelLayerMask.inst.OVERLAY_UI );
				if (ui)
				{
					ui.enabled = value;
					ui.GetComponent<UICamera>().enabled = value;
				}
				
				// The UIManager object is always set to the opposite of the NGUI state, and it is
				// Reset when NGUI is turned on.
				if (UIManager.instance)
				{
					UIManager.instance.gameObject.SetActive( !value );
					if (value)
					{
						UIManager.instance.Reset();
					}
				}
			}
		}
	}
}
