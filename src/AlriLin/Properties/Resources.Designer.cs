namespace AlriLin.Properties {
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
	[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
	public class Resources {
		
		private static global::System.Resources.ResourceManager resourceMan;
		
		private static global::System.Globalization.CultureInfo resourceCulture;
		
		[global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
		internal Resources() {
		}
		
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public static global::System.Resources.ResourceManager ResourceManager {
			get {
				if (object.ReferenceEquals(resourceMan, null)) {
					global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("AlriLin.Properties.Resources", typeof(Resources).Assembly);
					resourceMan = temp;
				}
				return resourceMan;
			}
		}
		
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public static global::System.Globalization.CultureInfo Culture {
			get {
				return resourceCulture;
			}
			set {
				resourceCulture = value;
			}
		}
		
		public static System.Drawing.Bitmap Call {
			get {
				object obj = ResourceManager.GetObject("Call", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
	
		public static string callCMItem {
			get {
				return ResourceManager.GetString("callCMItem", resourceCulture);
			}
		}

		public static System.Drawing.Bitmap CallfromPhone {
			get {
				object obj = ResourceManager.GetObject("CallfromPhone", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		public static string callPhoneCMItem {
			get {
				return ResourceManager.GetString("callPhoneCMItem", resourceCulture);
			}
		}
		
		public static System.Drawing.Bitmap chat {
			get {
				object obj = ResourceManager.GetObject("chat", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		public static string chatCMItem {
			get {
				return ResourceManager.GetString("chatCMItem", resourceCulture);
			}
		}
		
		public static System.Drawing.Bitmap edit_pencil {
			get {
				object obj = ResourceManager.GetObject("edit_pencil", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		public static string expMsgCurrentExpEvent {
			get {
				return ResourceManager.GetString("expMsgCurrentExpEvent", resourceCulture);
			}
		}
		
		public static string itemMsgCurrentExpEvent {
			get {
				return ResourceManager.GetString("itemMsgCurrentExpEvent", resourceCulture);
			}
		}
		
		public static string menuAssistant {
			get {
				return ResourceManager.GetString("menuAssistant", resourceCulture);
			}
		}
		
		public static string menuBuiness {
			get {
				return ResourceManager.GetString("menuBuiness", resourceCulture);
			}
		}
		
		public static string menuBusiness2 {
			get {
				return ResourceManager.GetString("menuBusiness2", resourceCulture);
			}
		}
		
		public static string menuCallback {
			get {
				return ResourceManager.GetString("menuCallback", resourceCulture);
			}
		}
		
		public static string menuCar {
			get {
				return ResourceManager.GetString("menuCar", resourceCulture);
			}
		}
		
		public static string menuCompany {
			get {
				return ResourceManager.GetString("menuCompany", resourceCulture);
			}
		}
		
		public static string menuHome {
			get {
				return ResourceManager.GetString("menuHome", resourceCulture);
			}
		}
		
		public static string menuHome2 {
			get {
				return ResourceManager.GetString("menuHome2", resourceCulture);
			}
		}
		
		public static string menuMobile {
			get {
				return ResourceManager.GetString("menuMobile", resourceCulture);
			}
		}
		
		public static string menuOther {
			get {
				return ResourceManager.GetString("menuOther", resourceCulture);
			}
		}
		
		public static string menuPrimary {
			get {
				return ResourceManager.GetString("menuPrimary", resourceCulture);
			}
		}
		
		public static System.Drawing.Bitmap Share {
			get {
				object obj = ResourceManager.GetObject("Share", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		public static System.Drawing.Bitmap Share1 {
			get {
				object obj = ResourceManager.GetObject("Share1", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		public static string shareCMItem {
			get {
				return ResourceManager.GetString("shareCMItem", resourceCulture);
			}
		}
		
		public static string toContact {
			get {
				return ResourceManager.GetString("toContact", resourceCulture);
			}
		}
		
		public static System.Drawing.Bitmap VideoCall {
			get {
				object obj = ResourceManager.GetObject("VideoCall", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		public static string videoCallCMItem {
			get {
				return ResourceManager.GetString("videoCallCMItem", resourceCulture);
			}
		}
	}
}
