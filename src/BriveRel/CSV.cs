/*
 * Splits one CSV line into trimmed field strings, and escapes field text for saving. In both, a
 * double quote is the only special character: a quoted field doubles its inner quotes. The two
 * static helpers share no state.
 */
using System;
using System.Collections;

#region CSV

namespace BriveRel
{
    //----------------------------------------
    // CSV
    //----------------------------------------
    class CSV
    {
        //----------------------------------------
        // 入力のエスケープシーケンス
        //----------------------------------------
        // ダブルクォーテーションがフィールド値中にある場合は、フィールド値を ” で囲み、フィールド値の ” を “”（ダブルクォーテーションを２つ続けて記述）で表現。
        // フィールド値中の ” 以外の特殊文字のエスケープシーケンスはなし
        public static ArrayList SplitData(String String)
        {
            String Buf;
            int i;

            ArrayList List = new ArrayList();

            do
            {
                // The loop stops on null or blank remaining text, so a trailing comma adds no
                // final empty field; for example, "a,b," gives [a, b].
                if (string.IsNullOrWhiteSpace(String)) break;

                // 前後のスペースを削除
                String = String.Trim();

                // 先頭が「"」の場合は切り出し方が変わる
                if (String[0] == '\"')
                {
                    // 先頭の「"」を削除
                    String = String.Substring(1);

                    // 文字列中の「""」を「"」に変換する
                    // 文字列最後の「""」の位置を検索する

                    for (i = 0; ;)
                    {
                        // Finds the closing quote, hopping over each doubled pair. For example,
                        // a""b",c (opening quote already removed) finds a quote at 1 that is
                        // followed by another, so i becomes 3. The next search finds 4, which is
                        // followed by a comma, so the field ends there.
                        i = String.IndexOf("\"", i);
                        if (i == -1)
                        {
                            // With no closing quote, the field runs to the end of the text.
                            i = String.Length;
                            break;
                        }

                        if (i < (String.Length - 1))
                        {
                            if (String[i + 1] == '\"')
                            {
                                i += 2;
                            }
                            else
                            {
                                break;
                            }
                        }
                        else
                        {
                            break;
                        }
                    }
                    Buf = String.Substring(0, i);
                    Buf = Buf.Replace("\"\"", "\"");
                    // Math.Min keeps the start in range when no closing quote was found. Text
                    // between the closing quote and the next comma is dropped. With no comma after
                    // it, i stays -1 and the loop ends.
                    String = String.Substring(Math.Min(i + 1, String.Length));
                    i = String.IndexOf(",");
                    if (i != -1)
                    {
                        String = String.Substring(i + 1);
                    }
                }
                else
                {
                    // 最後を除き文字の切り出し位置の直前が「,」なのでそこまでを切り出す
                    // 最後の文字は「,」の位置をとらないので -1 とする
                    i = String.IndexOf(",");
                    if (i != -1)
                    {
                        // Empty middle fields are kept: ",b" yields an empty Buf and leaves "b".
                        Buf = String.Substring(0, i);
                        String = String.Substring(i + 1);
                    }
                    else
                    {
                        Buf = String;
                    }
                }
                // 切り出した文字の前後のスペースを削除
                Buf = Buf.Trim();
                // 切り出した文字を配列に入れる
                List.Add(Buf);
            } while (i != -1);
            return List;
        }

        //----------------------------------------
        // 出力のエスケープシーケンス
        //----------------------------------------
        // ダブルクォーテーションがフィールド値中にある場合は、フィールド値を ” で囲み、フィールド値の ” を “”（ダブルクォーテーションを２つ続けて記述）で表現。
        // フィールド値中の ” 以外の特殊文字のエスケープシーケンスはなし
        public static String ConvertSaveString(String String)
        {
            // Only doubles the quotes; it does not add the enclosing ones. Null or empty input is
            // returned unchanged.
            if(!string.IsNullOrEmpty(String))
            {
                String = String.Replace("\"", "\"\"");
            }
            return String;
        }
    };
}

#endregion
