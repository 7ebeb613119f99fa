using System.Text;
using UnityEngine;

namespace Avabel
{
	/// <summary>
	/// サイズ計測ソケットストリーム
	/// </summary>
	public class BinaryNullStream
	{
		private int write_size = 0;
		
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public BinaryNullStream()
		{
		}
		
		/// <summary>
		/// サイズ
		/// </summary>
		/// <value>The size.</value>
		public int Size
		{
			get
			{
				return write_size;
			}
		}
		
		/// <summary>
		/// ブーリアンを書き込む
		/// </summary>
		/// <param name="b">true or false</param>
		public void WriteBool( bool b )
		{
			// A bool is counted as 4 bytes, the same as an int.
			write_size += TypeSize.INT_SIZE;
		}
		
		/// <summary>
		/// 1バイトデータを書き込む
		/// </summary>
		/// <param name="c">1バイトデータ.Byteが足りない場合は、足りない分は上位から削除されます</param>
		public void WriteByte( int c )
		{
			write_size += TypeSize.BYTE_SIZE;
		}
		
		/// <summary>
		/// 2バイトデータを書き込む
		/// </summary>
		/// <param name="s">2バイトデータ.Byteが足りない場合は、足りない分は上位から削除されます</param>
		public void WriteShort( int s )
		{
			write_size += TypeSize.SHORT_SIZE;
		}
		
		/// <summary>
		/// 4バイトデータを書き込む
		/// </summary>
		/// <param name="i">4バイトデータ.Byteが足りない場合は、足りない分は上位から削除されます</param>
		public void WriteInt( int i )
		{
			write_size += TypeSize.INT_SIZE;
		}

		/// <summary>
		/// 符号なし4バイトデータを書き込む
		/// </summary>
		/// <param name="i">4バイトデータ.Byteが足りない場合は、足りない分は上位から削除されます</param>
		public void WriteUInt( uint i )
		{
			write_size += TypeSize.INT_SIZE;
		}
		
		/// <summary>
		/// 4バイトデータを書き込む
		/// （Javaから送られてくる浮動小数値はC++とはバイトオーダーが異なるのでそれを調整する）
		/// </summary>
		/// <param name="f">float</param>
		public void WriteJavaFloat( float f )
		{
			write_size += TypeSize.FLOAT_SIZE;
		}
		
		/// <summary>
		/// 8バイトデータを書き込む
		/// </summary>
		/// <param name="l">8バイトデータ.Byteが足りない場合は、足りない分は上位から削除されます</param>
		public void WriteLongLong( long l )
		{
			write_size += TypeSize.LONG_SIZE;
		}
		
		/// <summary>
		/// DoubleをByte配列に変換して書き込む
		/// </summary>
		/// <param name="d">double</param>
		public void WriteDouble( double d )
		{
			write_size += TypeSize.DOUBLE_SIZE;
		}

		/// <summary>
		/// データ配列を書き込む
		/// </summary>
		/// <param name="buffer">byte[]</param>
		public void WriteBytes( byte[] buffer )
		{
			write_size += buffer.Length;
		}

		/// <summary>
		/// データ配列を書き込む
		/// </summary>
		/// <param name="buffer">byte[]</param>
		/// <param name="pos">書き込み開始位置</param>
		/// <param name="bufferLen">書き込むサイズ</param>
		public void WriteBytes( byte[] buffer, int pos, int bufferLen )
		{
			write_size += bufferLen;
		}
		
		/// <summary>
		/// 文字列を書き込む
		/// </summary>
		/// <param name="str">string</param>
		public void writeString( string str )
		{
			byte[] stringBytes = UTF8Encoding.UTF8.GetBytes( str );
			// The count is a 2-byte length prefix plus the UTF-8 byte count, not the character
			// count. For example "あ" gives 2 + 3 = 5.
			write_size += TypeSize.SHORT_SIZE + stringBytes.Length;
		}
		
		/// <summary>
		/// Vector3を書き込む
		/// </summary>
		/// <param name="v">Vector3</param>
		public void WriteVector3( Vector3 v )
		{
			write_size += ( TypeSize.FLOAT_SIZE * 3 ); // floatが3つ
		}

		/// <summary>
		/// std::stringを書き込む
		/// </summary>
		/// <param name="str">string</param>
		public void WriteStdString( string str, bool lengthUseTwoBytes )
		{
			byte[] stringBytes = UTF8Encoding.UTF8.GetBytes( str );
			// The size is always counted with a 2-byte length prefix, the same as writeString.
			write_size += TypeSize.SHORT_SIZE + stringBytes.Length;
		}
	}
	
	/// <summary>
	/// Wire sizes in bytes. CHAR_SIZE is 2, which is wider than one UTF-8 byte.
	/// </summary>
	public static class TypeSize
	{
		public static int BYTE_SIZE   { get { return 1; } }
		public static int CHAR_SIZE   { get { return 2; } }
		public static int SHORT_SIZE  { get { return 2; } }
		public static int INT_SIZE    { get { return 4; } }
		public static int LONG_SIZE   { get { return 8; } }
		public static int FLOAT_SIZE  { get { return 4; } }
		public static int DOUBLE_SIZE { get { return 8; } }
	}
	
	public static class BinaryStreamUtil
	{
		/// <summary>
		/// バイトオーダーを変更する
		/// </summary>
		/// <returns>変更後のbuffer</returns>
		/// <param name="buffer">buffer</param>
		/// <param name="offset">バイトデータ開始位置</param>
		/// <param name="blockSize">変更対象データサイズ</param>
		/// <param name="arraySize">配列要素数</param>
		public static byte[] ChangeByteOrder( byte[] buffer, int offset, int blockSize, int arraySize = 1 )
		{
			for ( int cnt = 0; cnt < arraySize; ++cnt )
			{
				// Reverses each block in place, for example a 4-byte block ABCD becomes DCBA.
				// Block cnt starts at offset + blockSize * cnt. The buffer is changed in place and the
				// same array is returned.
				for( int i = offset + blockSize * cnt , j = offset + blockSize * cnt + blockSize - 1 ; i < j ; i++, j-- )
				{
					byte tmp     = buffer[i];
					buffer[i] = buffer[j];
					buffer[j] = tmp;
				}
			}
			return buffer;
		}
	}
}
