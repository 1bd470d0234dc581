/*
 * Gates loading level 1 on a serial number. Start reads a saved serial from mylicense.dat; if that
 * fails, OnGUI shows an entry box whose Submit parses the value and checks it. A passing value
 * starts DownloadTheBanList, which compares the serial text with each line of a downloaded list
 * and then loads level 1. UpdateCheck compares a downloaded version string and either loads level
 * 1 or raises the update prompt that Update answers with Y or N.
 */
using UnityEngine;
using System.Collections;

public class SerialCheck : MonoBehaviour 
{
	
		public string text = string.Empty;
		public string textToShowWhenClicked = string.Empty;
		
		private int    lineNo  = 1;
	
		private int reverse;
		private int updateAvailable;
		
		private float serial;
		private int isValid;
		private int errorNumber;
		private string dataString;
		private string[] banlistcode;
		private string serialString;
		/// <summary>
		/// "1" means the serial came from the file, which hides the entry box and skips saving it
		/// again.
		/// </summary>
		private string serialDone = "0";
		public static int fuckshitup = 0;
		private string[] fileLines;
		private int lineNum = 0;
		
		string version = "1";
		string url = "http://www.game-vendor.example/css/banned.txt";
		string updateurl = "http://www.game-vendor.example/css/Version.txt";
	
		
		void Start () 
		{
			CheckSerialFile();
			// serial keeps its default of 0 when the file couldn't be read, so 0 means nothing was
			// loaded.
			if (serial != 0)
			{
				serialDone="1";
				CheckValidSerial();
			}

		}
		
		
		void Update() 
		{
			if (Input.GetKeyDown("escape")) 
			{
          		Application.Quit();

			}
			
			// Y opens the update page and quits; N continues to level 1.
			if(updateAvailable == 1) {
				if(Input.GetKeyDown(KeyCode.Y)) 
				{
					Application.OpenURL("http://www.game-vendor.example/update.php");
					Application.Quit();
				}
				
				if(Input.GetKeyDown(KeyCode.N))
				{
					Application.LoadLevel(1);
				}
			}
			
	
		}
		
		IEnumerator DownloadTheBanList() 
		{
  		  WWW www = new WWW(url);
  		  yield return www;
  		  if (www.error == null) {
	        dataString = www.text;
			char[] delimiters = {'\n'};
			// Lines are split on newline and trimmed before comparing, so lines ending in a
			// carriage return still match.
			banlistcode = dataString.Split(delimiters);
			for(int i = 0; i < banlistcode.Length; i++){
				if(serialString == banlistcode[i].Trim())
				{
					fuckshitup = 1;
					Application.LoadLevel(1);
				}else if(errorNumber == 0)
				{
					StartCoroutine("UpdateCheck");
				}
			}

  	  }
        // Reached after the loop whether or not the download succeeded.
        Application.LoadLevel(1);

    }
		
	IEnumerator UpdateCheck() 
	{
  		  WWW www = new WWW(updateurl);
  		  yield return www;

	        	dataString = www.text;
			// The downloaded text must equal version exactly, since no trimming is done.
			if (dataString == version)
			{
				Application.LoadLevel(1);
			}else {
				updateAvailable = 1;
			}


    }

		
		void OnGUI() 
		{


			// The entry box appears only while no serial has been loaded and no update prompt is
			// showing.
			if (serialDone == "0" && updateAvailable == 0)
			{
			
				text = GUI.TextArea(new Rect(Screen.width/2 - 100, Screen.height/2 - 15, 200, 30), text);
				if(GUI.Button(new Rect(Screen.width/2 + 125, Screen.height/2 - 15, 100, 30), "Submit")) {
					serialString = text;
					// TryParse rejects non-numeric input. The message then replaces the box's
					// contents.
					if (float.TryParse(text, out serial))
						CheckValidSerial();
					else
						text = "Invalid Serial";
				
				}
				GUI.Label(new Rect(Screen.width/2 - 70, Screen.height/2 - 50, 200, 30), "Please enter your Serial");
			}
			
			
			if(updateAvailable == 1) {
				GUI.Label(new Rect(Screen.width/2 - 125, Screen.height/2 - 25, 300, 50), "An update is available. Download now? (Y/N)");
			}

	}
	
		
		void CheckValidSerial() {
			
			if (serialDone == "0")
			{
			serial = float.Parse(serialString);
			// Both branches apply the same transform. The first one re-parses the typed string
			// before doing so.
			serial=(Mathf.Sqrt(serial) -343)/14;
			Is_int();
			}else{
								serial=(Mathf.Sqrt(serial) -343)/14;
								Is_int();

			}
		}
		
		/// <summary>
		/// Accepts only a positive whole result. For 2.5, 2.5 % 2 = 0.5 and it is rejected; 0.4
		/// rounds to 0, and 0.4 % 0 gives NaN, which is also rejected.
		/// </summary>
		void Is_int() 
		{
				if (serial > 0) 
				{
					if(serial % Mathf.Round(serial) == 0) 
					{
						StartCoroutine("DownloadTheBanList");
						if (serialDone == "0")
						{
							// Only typed serials are written, so the next Start can read them
							// back.
							System.IO.File.WriteAllText ("mylicense.dat", serialString);
						}
					} else 
					{
  	  				   		text = "Invalid Serial";
					}
				} else 
				{
					text = "Invalid Serial";
				}
		}
		
		
				
		
		/// <summary>
		/// The returned "1" or "0" is ignored by Start. A missing file raises a
		/// FileNotFoundException, which is an IOException, so it lands in the catch.
		/// </summary>
		private string CheckSerialFile() {
		 try {
				System.IO.StreamReader file = new System.IO.StreamReader("mylicense.dat"); 
				string line = file.ReadLine();
				serial = float.Parse(line);
				serialString = line;
				return "1";
			}
			
			catch (System.IO.IOException)
			{
				
				serialDone="0";
				return "0";
			}
		}
		
}
