/*
 * Downloads a text file once at startup. If its contents exactly match the expected greeting, it
 * logs them and loads the Start scene; otherwise it logs the request error and quits the
 * application.
 */
using UnityEngine;
using System.Collections;

public class GetTextFile : MonoBehaviour {

    private string WebsiteWithTextUrl = "http://legal-text.example/legal.txt";

    void Start()
    {
        StartCoroutine("GetText");
    }

    IEnumerator GetText() {
        WWW GetTextWWW = new WWW(WebsiteWithTextUrl);
        yield return GetTextWWW;     
        
        if(string.Equals("Hello World", GetTextWWW.text))
        {
        	Debug.LogError("Here's the text: "+ GetTextWWW.text);
        	UnityEngine.SceneManagement.SceneManager.LoadScene("Start");
        }
        else
        {
            Debug.LogError("Couldn't connect to server. Error: " + GetTextWWW.error);
        	Application.Quit();
        }
    }
}
