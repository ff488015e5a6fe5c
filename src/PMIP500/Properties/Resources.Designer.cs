namespace PMIP500.Properties {
    /// <summary>
    ///   ローカライズされた文字列などを検索するための、厳密に型指定されたリソース クラスです。
    /// </summary>
    // このクラスは StronglyTypedResourceBuilder クラスが ResGen
    // または Visual Studio のようなツールを使用して自動生成されました。
    // メンバーを追加または削除するには、.ResX ファイルを編集して、/str オプションと共に
    // ResGen を実行し直すか、または VS プロジェクトをビルドし直します。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   このクラスで使用されているキャッシュされた ResourceManager インスタンスを返します。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("PMIP500.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   厳密に型指定されたこのリソース クラスを使用して、すべての検索リソースの
        ///   現在のスレッドの CurrentUICulture プロパティをオーバーライドします。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された m_AllowIcon のローカライズされたリソースを検索します。
        /// </summary>
        internal static global::System.Drawing.Bitmap m_AllowIcon {
            get {
                object obj = ResourceManager.GetObject("m_AllowIcon", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された m_AppIcon のローカライズされたリソースを検索します。
        /// </summary>
        internal static global::System.Drawing.Bitmap m_AppIcon {
            get {
                object obj = ResourceManager.GetObject("m_AppIcon", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された m_RadioIcon のローカライズされたリソースを検索します。
        /// </summary>
        internal static global::System.Drawing.Bitmap m_RadioIcon {
            get {
                object obj = ResourceManager.GetObject("m_RadioIcon", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された m_RadioIcon2 のローカライズされたリソースを検索します。
        /// </summary>
        internal static global::System.Drawing.Bitmap m_RadioIcon2 {
            get {
                object obj = ResourceManager.GetObject("m_RadioIcon2", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された m_Trajectory のローカライズされたリソースを検索します。
        /// </summary>
        internal static global::System.Drawing.Bitmap m_Trajectory {
            get {
                object obj = ResourceManager.GetObject("m_Trajectory", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された m_TrajectoryEnd のローカライズされたリソースを検索します。
        /// </summary>
        internal static global::System.Drawing.Bitmap m_TrajectoryEnd {
            get {
                object obj = ResourceManager.GetObject("m_TrajectoryEnd", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された m_TrajectoryStart のローカライズされたリソースを検索します。
        /// </summary>
        internal static global::System.Drawing.Bitmap m_TrajectoryStart {
            get {
                object obj = ResourceManager.GetObject("m_TrajectoryStart", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   接続 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string StringConnected {
            get {
                return ResourceManager.GetString("StringConnected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   未接続 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string StringDisconnect {
            get {
                return ResourceManager.GetString("StringDisconnect", resourceCulture);
            }
        }
        
        /// <summary>
        ///   位置 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string StringListColumnGPS {
            get {
                return ResourceManager.GetString("StringListColumnGPS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   更新時間 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string StringListColumnGPSTime {
            get {
                return ResourceManager.GetString("StringListColumnGPSTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   GPSタイプ に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string StringListColumnGpsType {
            get {
                return ResourceManager.GetString("StringListColumnGpsType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ID に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string StringListColumnID {
            get {
                return ResourceManager.GetString("StringListColumnID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   名称 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string StringListColumnName {
            get {
                return ResourceManager.GetString("StringListColumnName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   No に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string StringListColumnNo {
            get {
                return ResourceManager.GetString("StringListColumnNo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   プレゼンス に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string StringListColumnPresence {
            get {
                return ResourceManager.GetString("StringListColumnPresence", resourceCulture);
            }
        }
        
        /// <summary>
        ///   規格タイプ に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string StringListColumnReg {
            get {
                return ResourceManager.GetString("StringListColumnReg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   受信強度 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string StringListColumnSignal {
            get {
                return ResourceManager.GetString("StringListColumnSignal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   グループ機 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string StringListColumnViewGroup {
            get {
                return ResourceManager.GetString("StringListColumnViewGroup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   地図ファイルは見つかりません に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string StringMapNotFound {
            get {
                return ResourceManager.GetString("StringMapNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   地図画面 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string StringTitle {
            get {
                return ResourceManager.GetString("StringTitle", resourceCulture);
            }
        }
    }
}
