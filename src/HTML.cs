/*
 * Splits an HTML string into a flat array of typed blocks (headings, text paragraphs, image
 * captions and images) for rendering. Parse puts a newline after every closing tag listed in
 * kConstants, then handles each line on its own. Image lines are read through ParseAttributes.
 * Text lines go through tag mapping, sub/superscript conversion, tag stripping and entity
 * decoding. Sub- and superscript digits are swapped char by char through the parallel HTML_CHARS,
 * HTML_SUBS and HTML_SUPS tables.
 */
using UnityEngine;
using LitJson;
using System.Text.RegularExpressions;
using System.Collections.Generic;

/// <summary>
/// GetText gives the block's plain text; the base class and HTMLImage, which does not override it,
/// give an empty string.
/// </summary>
[System.Serializable]
public class HTMLBlock
{
	public virtual string GetText() { return string.Empty; }
}

[System.Serializable]
public class HTMLHeading : HTMLBlock
{
	public string 	text = string.Empty;
	/// <summary>
	/// Parse sets this from the digit after "&lt;h", so it is 1 to 4, or 0 when that digit cannot
	/// be read as an integer.
	/// </summary>
	public int 		level;
	
	public override string GetText() { return text; }
}

[System.Serializable]
public class HTMLText : HTMLBlock
{
	public string 		text = string.Empty;
	public HTMLTextType	type = HTMLTextType.Paragraph;
	
	public override string GetText() { return text; }
}

[System.Serializable]
public class HTMLImage : HTMLBlock
{
	/// <summary>
	/// Parse leaves image null and fills only src, width and height; width and height stay 0 when
	/// the attribute is missing or is not an integer.
	/// </summary>
	public Texture2D	image;
	public string		src = string.Empty;
	public int			width;
	public int			height;
}

[System.Serializable]
public class HTMLImageCaption : HTMLBlock
{
	public string text = string.Empty;
	
	public override string GetText() { return text; }
}

[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/Utils/HTML")]
public class kHTML : kAsset
{	
	public kHTML() { }
	
	// static
	public static HTMLBlock[] Parse(string html, bool isRTL)
	{
		HTMLBlock[] blocks = new HTMLBlock[0];
		
		string htmlString 	= html;
		int 	i;
		int		j;
		
		string[] splits;
		string splitString = string.Empty;
		
		Dictionary<string, string> tagAttributes;
		
		// Putting a newline after each closing tag puts every block on its own line, so the split
		// below yields one candidate block per line.
		for (i=0; i<kConstants.HTML_CLOSING_TAGS.Length; i++)
			htmlString = htmlString.Replace(kConstants.HTML_CLOSING_TAGS[i], kConstants.HTML_CLOSING_TAGS[i] + kConstants.NEWLINE);
		
		// Only the first character of kConstants.NEWLINE is used as the separator.
		splits = htmlString.Split(kConstants.NEWLINE[0]);
		for(i=0; i<splits.Length; i++)
		{
			splitString = splits[i].Trim();
			
			// images
			int 			imageTagIndex = splitString.IndexOf("<img");
			
			// A line containing "<img" becomes a single HTMLImage; any other text on that line is
			// dropped.
			if (imageTagIndex > -1)
			{
				// The tag ends at a self-closing "/>" after "<img", or at a plain ">" when there is none.
				int 			imageTagEnd = splitString.IndexOf("/>", imageTagIndex);
				if (imageTagEnd < 0)
					imageTagEnd = splitString.IndexOf(">", imageTagIndex);
				string 			imageTagString = splitString.Substring(imageTagIndex, imageTagEnd-imageTagIndex);
				
				HTMLImage 	htmlImage = new HTMLImage();
							tagAttributes = ParseAttributes(imageTagString);
				
				// src
				if (tagAttributes.ContainsKey("src"))
					htmlImage.src = tagAttributes["src"];
				
				// width
				if (tagAttributes.ContainsKey("width"))
				{
					try
					{
						htmlImage.width  = System.Convert.ToInt32(tagAttributes["width"]);
					}
					catch (System.Exception)
					{
					}
				}
				
				// height
				if (tagAttributes.ContainsKey("height"))
				{
					try
					{
						htmlImage.height  = System.Convert.ToInt32(tagAttributes["height"]);
					}
					catch (System.Exception)
					{
					}
				}
				
				// The array grows by one for each block, so every append copies it.
				System.Array.Resize(ref blocks, blocks.Length + 1);
				blocks[blocks.Length-1] 	= htmlImage;
			}
			else
			{
				// replace html tags with unity tags
				for (j=0; j<kConstants.HTML_TAGS.Length; j++)
					splitString = splitString.Replace(kConstants.HTML_TAGS[j], kConstants.HTML_UNITY_TAGS[j]);
					
				// "<br />" with at most one space on each side becomes "\n", which later splits
				// the text into paragraph pieces.
				splitString = Regex.Replace(splitString, @"[ ]?<br />[ ]?", "\n", RegexOptions.IgnoreCase);
				
				// Only runs of digits, '+', '-' and '|' inside the tags match; each char found in
				// HTML_CHARS becomes the char at the same index in HTML_SUBS, and the tags
				// themselves disappear.
				MatchCollection subScripts = Regex.Matches(splitString, @"<sub>[0-9|\+|-]+</sub>");
				for(j=0; j<subScripts.Count; j++)
				{
					string subString = subScripts[j].Value;
					string newSubString = StringToSub(subString.Replace("<sub>", string.Empty).Replace("</sub>", string.Empty));
					splitString = splitString.Replace(subString, newSubString);
				}
				
				MatchCollection supScripts = Regex.Matches(splitString, @"<sup>[0-9|\+|-]+</sup>");
				for(j=0; j<supScripts.Count; j++)
				{
					string supString	= supScripts[j].Value;
					string newSupString	= StringToSup(supString.Replace("<sup>", string.Empty).Replace("</sup>", string.Empty));
					splitString = splitString.Replace(supString, newSupString);
				}
				
				// Only a heading tag at the very start of the line counts; for "<h3>" the
				// character at index 2 is '3', which gives level 3.
				bool isHeading = Regex.IsMatch(splitString, "^<h[1-4]>");
				int headingLevel = 0;
				if (isHeading)
				{
					try
					{
						headingLevel = System.Convert.ToInt32(splitString.Substring(2, 1));
					}
					catch (System.Exception)
					{
						headingLevel = 0;
					}
				}
				
				bool isImageCaption = false;
				
				// Only the first "<p" in the line is checked; a class attribute equal to "lex-kep"
				// marks the line as an image caption.
				int paragraphTagIndex	= splitString.IndexOf("<p");
				if (paragraphTagIndex > -1)
				{
					// This uses the first '>' after "<p".
					string 			paragraphTagString = splitString.Substring(paragraphTagIndex, splitString.IndexOf(">", paragraphTagIndex)-paragraphTagIndex);
					
					tagAttributes 		= ParseAttributes(paragraphTagString);
					isImageCaption 		= tagAttributes.ContainsKey("class") && tagAttributes["class"] == "lex-kep";
				}
					
				// The lazy match removes each remaining angle-bracket tag separately and keeps the
				// text between tags.
				splitString = Regex.Replace(splitString, "<(.*?)>", string.Empty, RegexOptions.IgnoreCase);
				
				// replace unity style tags back with html style tags for rendering purposes
				for (j=0; j<kConstants.HTML_UNITY_TAGS.Length; j++)
				{
					// This runs after the strip above, so tags mapped earlier are restored by
					// turning '[' into '<' and ']' into '>'.
					string tag = kConstants.HTML_UNITY_TAGS[j].Replace("[", "<").Replace("]", ">");
					splitString = splitString.Replace(kConstants.HTML_UNITY_TAGS[j], tag);
				}
				
				splitString = kConverter.RecoupMissingTags(splitString.Trim());
				
				// A line with nothing left after stripping adds no block, so blank and tag-only
				// lines vanish.
				if (splitString != string.Empty)
				{
					splitString = kConverter.HTMLEntitiesToChar(splitString);
					
					// A heading takes precedence over a caption when both apply.
					if (isHeading)
					{
						HTMLHeading htmlHeading		= new HTMLHeading();
						htmlHeading.text 	= splitString;
						htmlHeading.level	= headingLevel;
					
						System.Array.Resize(ref blocks, blocks.Length + 1);
						blocks[blocks.Length-1] 	= htmlHeading;
					}
					else if (isImageCaption)
					{
						HTMLImageCaption 	htmlImageCaption = new HTMLImageCaption();
						htmlImageCaption.text				= splitString;
					
						System.Array.Resize(ref blocks, blocks.Length + 1);
						blocks[blocks.Length-1] 	= htmlImageCaption;
					}
					else
					{
						// we'll do this so each paragraph can have it's own image added to it
						string[] paragraphs = splitString.Split(kConstants.NEWLINE[0]);
						// Three pieces get ParagraphBegin, ParagraphMiddle and ParagraphEnd; two
						// get Begin and End; a single piece is a plain Paragraph.
						for(j=0; j<paragraphs.Length; j++)
						{
							HTMLText htmlText	= new HTMLText();
							htmlText.text 		= paragraphs[j].Trim();
							
							if (paragraphs.Length > 1)
							{
								if (j == 0)
									htmlText.type = HTMLTextType.ParagraphBegin;
								else if (j == paragraphs.Length-1)
									htmlText.type = HTMLTextType.ParagraphEnd;
								else
									htmlText.type = HTMLTextType.ParagraphMiddle;
							}
							else
							{
								htmlText.type = HTMLTextType.Paragraph;
							}
						
							System.Array.Resize(ref blocks, blocks.Length + 1);
							blocks[blocks.Length-1] 	= htmlText as HTMLBlock;
						}
					}
				}
			}
		}
		
		return blocks;
	}
	
	/// <summary>
	/// For `&lt;img src="a.png"`, "=\"" is found at 8, the last space before it is at 4, the name
	/// is "src", and the value runs from 10 up to the closing quote at 15, giving "a.png".
	/// </summary>
	private static Dictionary<string, string> ParseAttributes(string htmlTag)
	{
		Dictionary<string, string> attributes = new Dictionary<string, string>();
		
		int attribValueIndex	= 0;
		int attribNameIndex		= 0;
		int lastAttribValueIndex= 0;
		
		int length				= 0;
		
		while(true)
		{
			// Double-quoted values are looked for first; single quotes are tried only when no ="
			// remains after the previous value.
			attribValueIndex		= htmlTag.IndexOf("=\"", lastAttribValueIndex);			
			
			if (attribValueIndex < 0 || attribValueIndex > htmlTag.Length)
			{
				attribValueIndex = htmlTag.IndexOf("='", lastAttribValueIndex);
			
				if (attribValueIndex < 0 || attribValueIndex > htmlTag.Length)		
				{
					break;
				}
			}
			
			// The name starts just after the last space before the '=', so a name with no space
			// before it stops the parse.
			attribNameIndex 		= htmlTag.LastIndexOf(" ", attribValueIndex);
			
			if (attribNameIndex < 0 || attribNameIndex > htmlTag.Length)
			{
				break;
			}

			attribNameIndex++;
										
			string attribName 	= htmlTag.Substring(attribNameIndex, attribValueIndex-attribNameIndex);
			
			attribValueIndex 	+= 2;
			// The value ends at the next double quote, or at the next single quote when no double
			// quote follows.
			lastAttribValueIndex  = htmlTag.IndexOf("\"", attribValueIndex);
			
			if (lastAttribValueIndex < 0 || lastAttribValueIndex > htmlTag.Length)
			{
				lastAttribValueIndex = htmlTag.IndexOf("'", attribValueIndex);
			
				if (lastAttribValueIndex < 0 || lastAttribValueIndex > htmlTag.Length)		
				{
					break;
				}
			}
						
			length					= lastAttribValueIndex - attribValueIndex;
			// A repeated attribute name keeps its last value.
			attributes[attribName]	= htmlTag.Substring(attribValueIndex, lastAttribValueIndex-attribValueIndex);
		}		
		
		return attributes;
	}
	
	/// <summary>
	/// Characters not in HTML_CHARS are copied unchanged.
	/// </summary>
	private static string StringToSub(string s)
	{
		string returnString = string.Empty;
		
		for(int i=0; i<s.Length; i++)
		{	
			if (IsCharInString(s[i], kConstants.HTML_CHARS))
				returnString = returnString + CharToSub(s[i]);
			else
				returnString = returnString + s[i];
		}
		
		return returnString;
	}
	
	public static bool IsCharInString(char c, string s)
	{
		return s.IndexOf(c) > -1;
	}
	
	private static string StringToSup(string s)
	{
		string returnString = string.Empty;
		
		for(int i=0; i<s.Length; i++)
		{	
			if (IsCharInString(s[i], kConstants.HTML_CHARS))
				returnString = returnString + CharToSup(s[i]);
			else
				returnString = returnString + s[i];
		}
		
		return returnString;
	}
	
	/// <summary>
	/// Returns c unchanged when it is not in HTML_CHARS; HTML_SUBS must be at least as long as
	/// HTML_CHARS for the lookup to stay in range.
	/// </summary>
	private static char CharToSub(char c)
	{
		for(int i=0; i<kConstants.HTML_CHARS.Length; i++)
		{		
			if (c == kConstants.HTML_CHARS[i])
			{
				c = kConstants.HTML_SUBS[i];
				break;
			}
		}
		
		return c;
	}
	
	private static char CharToSup(char c)
	{
		for(int i=0; i<kConstants.HTML_CHARS.Length; i++)
		{		
			if (c == kConstants.HTML_CHARS[i])
			{
				c = kConstants.HTML_SUPS[i];
				break;
			}
		}
		
		return c;
	}
	
	#region UnityScript main function (will be converted)
	public virtual void Main ()
	{

	}
	#endregion
}
