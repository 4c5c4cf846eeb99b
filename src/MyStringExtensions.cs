/*
 * String helpers that check whether text is built only from allowed tokens, and that count or find
 * substrings. NTCheckStr and NTGetStrListIndex strip each list entry from a working copy in list
 * order, so an earlier entry is removed before a later one can match. The counting helpers measure
 * by the drop in length.
 */
using System.Collections.Generic;
using UnityEngine;

public static class MyStringExtensions{

	// 【使用可能文字区分チェック】 line=使用可能な文字列区分の配列
	public static string NTCheckStr( this string st , List<string> lst ){
		return NTCheckStr( st , lst , true );
	}

	public static string NTCheckStr( this string st , List<string> lst , bool multiFlg ){
		string str	= st;
		int    cnt;
		int    num = 0;

		if( !string.IsNullOrEmpty(st) ){
			foreach( string s in lst ){
				cnt		= str.Length;
				str		= str.Replace( s , string.Empty );
				if( str.Length < cnt ){
					num		+= ( cnt - str.Length ) / s.Length;
				}
				if( str.Length == 0 ){	break;	}
			}
			// The string is rejected when nothing matched, when characters remain, or when
			// multiFlg is false and more than one occurrence was found. For example, "ab" with
			// ["a", "b"] passes with multiFlg true but becomes empty with it false.
			if( num == 0 || 0 < str.Length || ( !multiFlg && 1 < num ) ){
				Debug.Log( "無効文字列あり、もしくは単一チェックで複数設定されていた  st = " + st );
				st	= string.Empty;
			}
		}else{
			st	= string.Empty;
		}
		return st;
	}

	// 【指定文字列が含まれているか？】
	public static bool NTCompareStr( this string st , params string[] args ){
		bool flg = false;
		foreach( string s in args ){
			if( NTCountStr( st , s ) > 0 ){
				flg	= true;
				break;
			}
		}
		return flg;
	}

	// 【指定文字列が含まれている数をカウントする】
	public static int NTCountStr( this string st , string cst ){
		string check = st;
		int count = 0;

		if (st != null && st != string.Empty && cst != null && cst != string.Empty){
			// Counts removed characters, not occurrences: "abab" with "ab" gives 4.
			count = st.Length - check.Replace (cst, "").Length;
		}

		return count;
	}

	// 【複数文字列指定】
	public static int NTCountStr( this string st , params string[] args ){
		int num = 0;

		if( !string.IsNullOrEmpty(st) ){
			foreach( string s in args ){
				num	+= st.NTCountStr( s );
			}
		}

		return num;
	}

	public static List<int> NTGetStrListIndex( this string st , List<string> lst ){
		string str	= st;
		int    cnt;
		List<int>  inf	= new List<int>();

		for( int i = 0; i < lst.Count; i++ ){
			inf.Add( 0 );
		}

		if( st != null && st != "" ){
			for( int i = 0; i < lst.Count; i++ ){
				if( str.Length > 0 ){
					cnt		= str.Length;
					str		= str.Replace( lst[ i ] , "" );
					if( str.Length < cnt ){
						// Each entry's count reflects only what the earlier entries left behind.
						inf[ i ]	= ( cnt - str.Length ) / lst[ i ].Length;
					}
				}
			}
		}else{
			st	= string.Empty;
		}

		return inf;
	}

    public static bool NTSearchStrList(this string st, List<string> lst)
    {
        bool flg = false;

        if (!string.IsNullOrEmpty(st))
        {
            // Matches exact whole strings against each list entry.
            var result = lst.Find((a) => a == st);
            if (result != null)
            {
                flg = true;
            }
        }

        return flg;
    }
}
