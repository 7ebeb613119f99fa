/*
 * Draws an immediate-mode debug panel with four pages, chosen by Prev/Next buttons. The first two
 * pages edit a local point value and send fixed chat commands that embed it. The third page starts
 * coroutines that fetch ranking lists and log them to chat. The fourth page sends fixed chat
 * commands. OnGUI_Draw keeps the page, the two point values and the job index in fields, because
 * it is redrawn on every GUI event and would otherwise lose them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ICSharpCode.SharpZipLib.Zip;
using System.Linq;
using UnityEngine.Networking;

public class PvRankingDebug : MonoBehaviour
{

	/// <summary>
	/// Zero-based page index, kept in 0..stateMax-1 by the Prev/Next handlers.
	/// </summary>
	int state = 0;
	int stateMax = 4;
	int pvpPoint = 0;
	int gvgPoint = 0;

	int rankingJobIndex = 0;

	/// <summary>
	/// The caller supplies the layout metrics. Every button shares the width bw and height bh, and
	/// cx is used as the horizontal centre of a row of four buttons.
	/// </summary>
	public void OnGUI_Draw( float cx , float bw , float bm , float bh , float wy )
	{
		int buttonMaxCount = 4;
		// The left edge centres a four-button row with three gaps. For example, cx=500, bw=100 and
		// bm=10 give 4*100+3*10=430, so x=500-215=285. The area itself is 6*bw wide and 12*bh
		// tall.
		var commonArea = new Rect( cx - ( bw * buttonMaxCount + bm * ( buttonMaxCount - 1 ) ) / 2 , wy , bw * 6 , bh * 12 );
		GUILayout.BeginArea( commonArea );

		{
			GUILayout.BeginHorizontal();
			if ( GUILayout.Button( "state Prev" , GUILayout.Width( bw ) , GUILayout.Height( bh ) ) )
			{
				state--;
				if ( state < 0 )
				{
					state = 0;
				}
			}
			// This button only shows the one-based page number, and pressing it does nothing.
			if ( GUILayout.Button( $"state {state + 1} / {stateMax}" , GUILayout.Width( bw ) , GUILayout.Height( bh ) ) )
			{
			}
			if ( GUILayout.Button( "state Next" , GUILayout.Width( bw ) , GUILayout.Height( bh ) ) )
			{
				state++;
				// Next stops on the last page instead of wrapping around, just as Prev stops at
				// zero.
				if ( state == stateMax )
				{
					state = stateMax - 1;
				}
			}
			GUILayout.EndHorizontal();
		}

		if ( state == 0 )
		{
			GUILayout.BeginHorizontal();
			if ( GUILayout.Button( "pointUpDownSet(superUser_API)" , GUILayout.Width( bw ) , GUILayout.Height( bh ) ) )
			{
				CommonApi.ChatSay( 0 , @"apicall 349 { ""password"": ""<password>"" , ""quest"": ""pvp"" , ""id"": 1 , ""score"": 0 }" );
			}
			if ( GUILayout.Button( $"rankingPoint: {pvpPoint}" , GUILayout.Width( bw ) , GUILayout.Height( bh ) ) )
			{
				// Two commands are sent in order. The first carries the current pvpPoint as the
				// score, and the second repeats the same fields without a score.
				CommonApi.ChatSay( 0 , $@"apicall 349 {{ ""password"": ""<password>"" , ""quest"": ""pvp"" , ""id"": 1 , ""score"": {pvpPoint} }}" );
				CommonApi.ChatSay( 0 , @"apicall 349 { ""password"": ""<password>"" , ""quest"": ""pvp"" , ""id"": 1 }" );
			}
			GUILayout.EndHorizontal();


			GUILayout.BeginHorizontal();
			if ( GUILayout.Button( $"＋" , GUILayout.Width( bw ) , GUILayout.Height( bh ) ) )
			{
				// The plain buttons change the value once per click. The RepeatButton pair below
				// returns true on each GUI event while held, so those change it continuously. All
				// four keep the value within 0..100000.
				pvpPoint = Mathf.Clamp( pvpPoint + 1 , 0 , 100000 );
			}
			if ( GUILayout.Button( $"ー" , GUILayout.Width( bw ) , GUILayout.Height( bh ) ) )
			{
				pvpPoint = Mathf.Clamp( pvpPoint - 1 , 0 , 100000 );
			}
			if ( GUILayout.RepeatButton( $"＋＋" , GUILayout.Width( bw ) , GUILayout.Height( bh ) ) )
			{
				pvpPoint = Mathf.Clamp( pvpPoint + 1 , 0 , 100000 );
			}
			if ( GUILayout.RepeatButton( $"ーー" , GUILayout.Width( bw ) , GUILayout.Height( bh ) ) )
			{
				pvpPoint = Mathf.Clamp( pvpPoint - 1 , 0 , 100000 );
			}
			GUILayout.EndHorizontal();
		}
		else if ( state == 1 )
		{
			GUILayout.BeginHorizontal();
			if ( GUILayout.Button( "pointUpDownSet(superUser_API)" , GUILayout.Width( bw ) , GUILayout.Height( bh ) ) )
			{
				CommonApi.ChatSay( 0 , @"apicall 349 { ""password"": ""<password>"" , ""quest"": ""onslaught"" , ""id"": 1 , ""score"": 0 }" );
			}
			if ( GUILayout.Button( $"rankingPoint: {gvgPoint}" , GUILayout.Width( bw ) , GUILayout.Height( bh ) ) )
			{
				// This mirrors page 0 but uses gvgPoint and a different quest value.
				CommonApi.ChatSay( 0 , $@"apicall 349 {{ ""password"": ""<password>"" , ""quest"": ""onslaught"" , ""id"": 1 , ""score"": {gvgPoint} }}" );
				CommonApi.ChatSay( 0 , @"apicall 349 { ""password"": ""<password>"" , ""quest"": ""onslaught"" , ""id"": 1 }" );
			}
			GUILayout.EndHorizontal();


			GUILayout.BeginHorizontal();
			if ( GUILayout.Button( $"＋" , GUILayout.Width( bw ) , GUILayout.Height( bh ) ) )
			{
				gvgPoint = Mathf.Clamp( gvgPoint + 1 , 0 , 100000 );
			}
			if ( GUILayout.Button( $"ー" , GUILayout.Width( bw ) , GUILayout.Height( bh ) ) )
			{
				gvgPoint = Mathf.Clamp( gvgPoint - 1 , 0 , 100000 );
			}
			if ( GUILayout.RepeatButton( $"＋＋" , GUILayout.Width( bw ) , GUILayout.Height( bh ) ) )
			{
				gvgPoint = Mathf.Clamp( gvgPoint + 1 , 0 , 100000 );
			}
			if ( GUILayout.RepeatButton( $"ーー" , GUILayout.Width( bw ) , GUILayout.Height( bh ) ) )
			{
				gvgPoint = Mathf.Clamp( gvgPoint - 1 , 0 , 100000 );
			}
			GUILayout.EndHorizontal();
		}
		else if ( state == 2 )
		{
			GUILayout.BeginHorizontal();
			if ( GUILayout.Button( "pvpRankingGet" , GUILayout.Width( bw ) , GUILayout.Height( bh ) ) )
			{
				CommonUtilBase.StartCoroutine( Test_PvpGetTotalRankingStart( PvpTotalRankingCorse.PVP , false , 1 ) );
			}
			if ( GUILayout.Button( "pvpLastWeekRankingGet" , GUILayout.Width( bw ) , GUILayout.Height( bh ) ) )
			{
				CommonUtilBase.StartCoroutine( Test_PvpGetTotalRankingStart( PvpTotalRankingCorse.PVP , true , 1 ) );
			}
			GUILayout.EndHorizontal();

			{
				// The job list is copied and filtered again on every draw, so the selector always
				// reflects the current data.
				List<JobElement> jobRankingElementS = new List<JobElement>( GlobalResources.GLOBAL_RESOURCES.jobData.elements );
				if ( jobRankingElementS != null && 0 < jobRankingElementS.Count )
				{
					// Only jobs with jobRank of 1 or less can be chosen as the ranking base.
					var forwardJobElementS = jobRankingElementS.FindAll( obj => obj.jobRank <= 1 );
					// The index is clamped again before indexing, so it follows the filtered count
					// even if that count changed since the last draw.
					rankingJobIndex = Mathf.Clamp( rankingJobIndex , 0 , forwardJobElementS.Count - 1 );
					var rankingBaseJob = forwardJobElementS[rankingJobIndex];

					{
						GUILayout.BeginHorizontal();
						if ( GUILayout.Button( $"jobPointRankingSetJobPointSkill:{rankingBaseJob.shortname}" , GUILayout.Width( bw ) , GUILayout.Height( bh ) ) )
						{
							// The bool is passed as is_last, so the second button also requests
							// the last-week ranking for the same job id.
							CommonUtilBase.StartCoroutine( Test_PvpGetTotalRankingStart( PvpTotalRankingCorse.TRAINING , false , ( int )rankingBaseJob.id ) );
						}
						if ( GUILayout.Button( $"jobPointRankingEquipPointSkill:{rankingBaseJob.shortname}" , GUILayout.Width( bw ) , GUILayout.Height( bh ) ) )
						{
							CommonUtilBase.StartCoroutine( Test_PvpGetTotalRankingStart( PvpTotalRankingCorse.TRAINING , true , ( int )rankingBaseJob.id ) );
						}
						if ( GUILayout.Button( $"ー" , GUILayout.Width( bw ) , GUILayout.Height( bh ) ) )
						{
							rankingJobIndex = Mathf.Clamp( rankingJobIndex - 1 , 0 , forwardJobElementS.Count - 1 );
						}
						if ( GUILayout.Button( $"＋" , GUILayout.Width( bw ) , GUILayout.Height( bh ) ) )
						{
							rankingJobIndex = Mathf.Clamp( rankingJobIndex + 1 , 0 , forwardJobElementS.Count - 1 );
						}
						GUILayout.EndHorizontal();
					}
				}
			}

			GUILayout.BeginHorizontal();
			if ( GUILayout.Button( $"gvgRankingGet" , GUILayout.Width( bw ) , GUILayout.Height( bh ) ) )
			{
				CommonUtilBase.StartCoroutine( Test_PvpGetTotalRankingStart( PvpTotalRankingCorse.ONSLAUGHT , false , 1 ) );
			}
			if ( GUILayout.Button( $"gvgLastWeekRankingGet" , GUILayout.Width( bw ) , GUILayout.Height( bh ) ) )
			{
				CommonUtilBase.StartCoroutine( Test_PvpGetTotalRankingStart( PvpTotalRankingCorse.ONSLAUGHT , true , 1 ) );
			}
			GUILayout.EndHorizontal();
		}
		else if ( state == 3 )
		{
			{
				GUILayout.BeginHorizontal();
				if ( GUILayout.Button( $"jobPointSet" , GUILayout.Width( bw ) , GUILayout.Height( bh ) ) )
				{
					// Each button on this page sends one fixed argument set and reads no field of
					// this class.
					CommonApi.ChatSay( 0 , $@"apicall 461 {{ ""quest"":""set"" , ""id"":1 , ""rank"":0 , ""point"":0 }}" );
				}
				if ( GUILayout.Button( $"backJobReset" , GUILayout.Width( bw ) , GUILayout.Height( bh ) ) )
				{
					CommonApi.ChatSay( 0 , $@"apicall 461 {{ ""quest"":""set"" , ""id"":1 , ""rank"":1 , ""point"": 0 }}" );
				}
				GUILayout.EndHorizontal();
			}
			{
				GUILayout.BeginHorizontal();
				if ( GUILayout.Button( $"前JOB" , GUILayout.Width( bw ) , GUILayout.Height( bh ) ) )
				{
					CommonApi.ChatSay( 0 , $@"apicall 461 {{ ""quest"":""set"" , ""id"":1 , ""rank"":1 , ""point"": 100 }}" );
				}
				if ( GUILayout.Button( $"次JOB" , GUILayout.Width( bw ) , GUILayout.Height( bh ) ) )
				{
					CommonApi.ChatSay( 0 , $@"apicall 461 {{ ""quest"":""set"" , ""id"":1 , ""rank"":1 , ""point"": 1000 }}" );
				}
				GUILayout.EndHorizontal();
			}
			{
				GUILayout.BeginHorizontal();
				if ( GUILayout.Button( $"gemaScoreRankingSet" , GUILayout.Width( bw ) , GUILayout.Height( bh ) ) )
				{
					CommonApi.ChatSay( 0 , $@"apicall 463 {{ ""quest"":""set"" , ""id"":1 , ""value"":0 }}" );
				}
				if ( GUILayout.Button( $"other" , GUILayout.Width( bw ) , GUILayout.Height( bh ) ) )
				{
					CommonApi.ChatSay( 0 , $@"apicall 463 {{ ""quest"":""set"" , ""id"":1 , ""value"":1 }}" );
				}
				GUILayout.EndHorizontal();
			}
		}

		GUILayout.EndArea();
	}

	/// <summary>
	/// The current total ranking is always requested first. Yielding the call makes the coroutine
	/// wait for it, so when is_last is true the last-week request starts only after the first one
	/// finishes. Both results go to the chat log under a title naming the request and course.
	/// </summary>
	IEnumerator Test_PvpGetTotalRankingStart( PvpTotalRankingCorse corse , bool is_last , int featureNo )
	{
		yield return CommonApi.PvpGetTotalRankingStart( ( infoS ) =>
		{
			LogPvRankingResponse( infoS , $"[PvpGetTotalRankingStart][{corse}]" );
		} , corse , 0 , featureNo );

		if ( is_last == true )
		{
			yield return CommonApi.PvpGetLastWeekTotalRankingStart( ( infoS ) =>
			{
				LogPvRankingResponse( infoS , $"[PvpGetLastWeekTotalRankingStart][{corse}]" );
			} , corse , 0 , featureNo );
		}
	}


	/// <summary>
	/// Builds one text block with a title line and then one row per entry, padding each column to a
	/// fixed width with left alignment. If infoS is null, nothing is posted at all.
	/// </summary>
	static void LogPvRankingResponse( PvpTotalRanking[] infoS , string title )
	{
		bool nv = false;
		string nx = string.Empty;
		nx += $"== {title} ==";
		if ( infoS != null )
		{
			for ( int i = 0 ; i < infoS.Length ; i++ )
			{
				nx += $"\n" + $"[ {infoS[i].character_no,-8} ][ {infoS[i].level,-4} ][ {infoS[i].job_no,-4} ][ {infoS[i].pvp_point,-4} ][ {infoS[i].name} ][ {infoS[i].rankingRank,-4} ]";
				// Entries are counted in chunks of ten, and nx is cleared after each full chunk.
				if ( ( i + 1 ) % 10 == 0 )
				{
					// Only the first full chunk (i = 9) is posted, and nv records that it was.
					// Later chunks are built and cleared without being posted. For example, 25
					// entries post the title with rows 0..9, and rows 10..24 are dropped.
					if ( i <= 10 )
					{
						nv = true;
						Chat.AddMessage( 0 , nx , 16 , 0 , false , 0 );
					}

					nx = string.Empty;
				}
			}
			// A remainder is posted only if no full chunk was posted. Seven entries post the title
			// and seven rows here. An empty array posts the title alone, and exactly ten entries
			// leave nx empty, so nothing more is sent.
			if ( nx != string.Empty )
			{
				if ( nv == false )
				{
					Chat.AddMessage( 0 , nx , 16 , 0 , false , 0 );
				}
			}
		}
	}
}
