/*
 * Drives the book-code redemption panel, a row of input fields that each have a required length
 * and together hold one licence key. SerialInputFieldController runs on each edit to uppercase and
 * trim the text and to move focus forward through the fields in order, tracked by
 * fieldArrayPosition. ConnectCode checks that every field is full, joins them into a
 * dash-separated key and sends it with the login token to the redeem_book_code endpoint. It then
 * maps the returned status to a toast or an error message. While the login is still
 * authenticating, opening the panel redirects to Login and sets app.qr.callbackAfterLogin, and
 * AfterLoginFromBookCode later starts app.qr.ScanQR on a waiting URL or reopens this panel.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using RenderSharp;

[System.Serializable]
public class BookCodeFieldStruct
{
		public InputField field ;
		public int fieldLength ;
}

[System.Serializable]
public class GalvoDexAppBookCodePanel : MonoBehaviour 
{
    public bool forceInputFieldOrder ;

		public BookCodeFieldStruct[] fields ;

    public Text errorText ;


    private int fieldArrayPosition ;
    
    private string waitingReason ;

    /// <summary>
    /// Counts successful redemptions since the panel was last cleared; CloseBookCode discards
    /// app.qr.waitingUrl only when this is 0.
    /// </summary>
    private int activations ;

    public void CloseBookCode()
    {
      if (activations < 1) app.qr.waitingUrl = "" ;
      ClearPanel();
    }

    public void ClearPanel()
    {
      int i ;
      for (i = 0; i < fields.Length; i++) 
      {
        fields[i].field.text = "" ;
        // Reset along with the fields so focus order restarts at the first field, since
        // SerialInputFieldController never moves it backward.
        fieldArrayPosition = 0 ;
      }
      errorText.gameObject.SetActive(false) ;

      activations = 0 ;
    }
    
    public void BookCodePanel(string reason) 
    { 
      waitingReason = reason ;
      
      BookCodePanel();
    }

    public void BookCodePanel() 
    { 
      if (app.manager.galvodexLoginInfo.subscriptionType == SubscriptionType.authenticating) 
      {
        app.panels.PanelTransitionByName("Login", "book_code_login_needed");
        app.qr.callbackAfterLogin = true ;
      }
      else if (waitingReason != "")
      {
        app.panels.PanelTransitionByName("BookCode", true, waitingReason);
        waitingReason = "" ; 
      }
      else app.panels.PanelTransitionByName("BookCode", true);
    }

    public void AfterLoginFromBookCode()
    {
      if (!String.IsNullOrEmpty(app.qr.waitingUrl)) 
      {
            StartCoroutine(app.qr.ScanQR(app.qr.waitingUrl));
            // Cleared after starting the scan so that a later return from login opens this panel
            // instead.
            app.qr.waitingUrl = "";
      }
      else BookCodePanel();
    }

    public void CallConnectCode() 
    { 
      StartCoroutine(ConnectCode());
    }

		private IEnumerator ConnectCode() 
    {	
         if (app.manager.galvodexLoginInfo.subscriptionType != SubscriptionType.authenticating) 
         {
             if (ValidateBookCode()) 
             {
                // Example: fields AB12, CD34 and ef56 give the key AB12-CD34-EF56.
                string key = GetKey().ToUpper();

                List<ParameterObject> @params = new List<ParameterObject>() ;
                @params.Add(new ParameterObject("login_token", app.manager.galvodexLoginInfo.loginToken)) ;
                @params.Add(new ParameterObject("licence_key", key)) ;

                string url = GalvoDexAppUtils.EscapeURL((app.server.CreateUrl() + "/Mobile/api/redeem_book_code"), @params.ToArray()) ;
                DownloadStruct response = RenderPlayer.downloadManager.CreateDownload(url) ;
                yield return StartCoroutine(response.WaitForDownload());
                    
                // Only a download with no error and non-empty text is parsed, and a response
                // without a status field falls back to the general message.
                if (String.IsNullOrEmpty(response.error) && !kUtils.StringEmpty(response.text)) 
                {
                    LitJson.JsonData responseJSON = LitJson.JsonMapper.ToObject<LitJson.JsonData>(kJson.CleanJsonDataString(response.text)) ;

                    if (kJson.JsonContainsKey(responseJSON,"status"))
                    {
                      string status = kJson.JsonToString(responseJSON["status"]) ;

                      RenderSharp.Debug.Log(status) ;

                      // Both success statuses are handled alike, and the counter keeps
                      // CloseBookCode from discarding the waiting URL.
                      if (status == "succeeded" || status == "succeeded-premium")
                      {
                          activations++ ;
                          RenderSharp.Debug.Log("Siker");
                          app.utilities.PopToast("book_code_success", 5);
                          app.panels.PanelHistory();
                      }
                      else if (IsGeneralError(status)) 
                      {
                        RenderSharp.Debug.Log("General");
                        ShowError("book_code_error_general") ;
                      }
                      else 
                      {
                        RenderSharp.Debug.Log("Not General " + "book_code_error_" + status) ;
                        // Any other status becomes its own language key, so a status X looks up
                        // book_code_error_X.
                        ShowError("book_code_error_" + status);
                      }
                    }
                    else ShowError("book_code_error_general");
               }  
             }
          }
    }

    public void ShowError(string id) 
    {
        RenderSharp.Debug.Log(id) ;
        errorText.text = app.language.GetLanguageItem(id, errorText);
        errorText.gameObject.SetActive(true) ;
    }
  

    private bool IsGeneralError(string status) 
    {
      // These four statuses share one general message instead of a key per status.
      string[] arrayToCheck = new string[] {"invalid_login", "wrong", "notexistsuser", "databaseerror"} ;
      return	m3DStatic.ArrayContains(arrayToCheck, status) ;
    }

		private bool ValidateBookCode() 
    {
				string error = "" ;
				
				if (CheckForEmptyField())
				{
					error= "book_code_error_empty" ;
				}

            if (error != "") 
            {
                ShowError(error);
                return false ;
            }

        return true;
		}

    private bool CheckForEmptyField() 
    {
      bool hasEmptyFields = false ;

      foreach (BookCodeFieldStruct f in this.fields) 
      {
        // A field counts as empty when it is shorter than its fieldLength, so with fieldLength 4
        // the text AB fails, and one failing field fails the whole code.
        if ((f.field.text == "") || f.field.text.Length < f.fieldLength) hasEmptyFields = true ;
      }

      return hasEmptyFields ;
    }

    private string GetKey() 
    {
      string key = "" ;
      // Puts a dash between neighbouring fields; fields must hold at least one entry for the
      // last-index read below.
      for (int i = 0; i < this.fields.Length - 1; i++ ) 
      {
        key += this.fields[i].field.text + "-" ;
      }
      key += this.fields[this.fields.Length - 1].field.text ;

      return key; 
    }

    public void SerialInputFieldController(InputField thisField) 
    {
      BookCodeFieldStruct ff = this.GetFieldContainer(thisField) ;
      
      // Each change is uppercased and pushed back to the NativeEditBox so the native editor shows
      // the same text.
      if (ff.field.text.ToUpper() != ff.field.text) 
      {
          ff.field.text = ff.field.text.ToUpper();
           ff.field.gameObject.GetComponent<NativeEdit.NativeEditBox>().SetTextNative(ff.field.text);
      }

      if (ff.field.text.Length > ff.fieldLength) 
      {
          // Only the last character is removed, so with fieldLength 4 the text ABCDE becomes ABCD.
          ff.field.text = ff.field.text.Substring(0, ff.field.text.Length - 1);
           ff.field.gameObject.GetComponent<NativeEdit.NativeEditBox>().SetTextNative(ff.field.text);
      }
      
      int fieldArrayPositionThisField = this.GetPositionInArray(ff.field) ;

      if (fieldArrayPositionThisField !=  -1) 
      {  
        // With forceInputFieldOrder, typing into a field past the current one is undone and focus
        // returns to the field that should be filled next.
        if (fieldArrayPositionThisField > fieldArrayPosition && ff.field.text.Length > 0 && (forceInputFieldOrder == true)) 
        {
          ff.field.text = "" ;
          ff.field.gameObject.GetComponent<NativeEdit.NativeEditBox>().SetTextNative(ff.field.text);
          this.fields[this.fieldArrayPosition].field.gameObject.GetComponent<NativeEdit.NativeEditBox>().SetFocus(true) ;
        }
      
        // Focus advances only when the field being edited is the current one and has reached its
        // full length; after the last field, fieldArrayPosition equals fields.Length and no focus
        // is set.
        if (ff.field.text.Length == ff.fieldLength &&
            this.fieldArrayPosition < fields.Length && 
            GetPositionInArray(ff.field) == this.fieldArrayPosition ) 
        {
            this.fieldArrayPosition++ ;
            if (this.fieldArrayPosition < this.fields.Length )  
            {
                this.fields[this.fieldArrayPosition].field.gameObject.GetComponent<NativeEdit.NativeEditBox>().SetFocus(true) ;
            }
        }
      }
      else
      {
        RenderSharp.Debug.Log("A field nincs a tömbben") ;
      }
    }

    private int GetPositionInArray(InputField thisField) 
    {
       int _pos = -1 ;

       for (int i = 0; i < this.fields.Length; i++) 
       {
          if (thisField == this.fields[i].field) 
            {
              _pos = i ;
              break ;
            }  
       }

       return _pos ;

    }

    private BookCodeFieldStruct GetFieldContainer(InputField thisField) 
    {
       BookCodeFieldStruct _field = null ;

       for (int i = 0; i < this.fields.Length; i++) 
       {
          if (thisField == this.fields[i].field) 
            {
              _field = this.fields[i] ;
              break ;
            }
       }

      return _field ;
    }
}
