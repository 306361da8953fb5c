using UnityEngine;
using System.Collections.Generic;
using System;
using Boo.Lang.Runtime;

               

/// <summary>
/// Description: XML Node.
/// </summary>
[Serializable]
public class XMLNode
{
	
	public string tagName;
	public string textValue;
	public XMLNode parentNode;
	public XMLNode[] children;
	public Dictionary<string, string> attributes = new Dictionary<string, string>();
	public string[] attributeNames;

	public XMLNode()
	{
		tagName = "NONE";
		textValue = string.Empty;
		parentNode = null;
		children = new XMLNode[0];
		attributes = new Dictionary<string, string>();
		attributeNames = new string[0];
	}

	public XMLNode(XMLNode newNode)
	{
		tagName = newNode.tagName;
		textValue = newNode.textValue;
		parentNode = newNode.parentNode;
		
		//Children
		children = new XMLNode[0];
		for(int i=0; i<newNode.children.Length; i++)
		{
			// Deep-copies the children, but each copy keeps the parentNode of its source, not this
			// new node.
			children = (XMLNode[])RuntimeServices.AddArrays(typeof(XMLNode), children, new XMLNode[] { new XMLNode(newNode.children[i]) });
		}
		
		//Attributes
		attributeNames = new string[0];
		for(int i=0; i<newNode.attributeNames.Length; i++)
		{
			attributeNames = (string[])RuntimeServices.AddArrays(typeof(string), attributeNames, new string[] { newNode.attributeNames[i] });
		}
		attributes.Clear();
		for(int i=0; i<attributeNames.Length; i++)
		{
			// Values are decoded again when copied, so copying twice can change text that still
			// contains entity references.
			attributes[attributeNames[i]] = "" + ReplaceCharacterReferences(newNode.attributes[attributeNames[i]]);
		}
	}

	/// <summary>
	/// Prints all the node data.
	/// </summary>
	public virtual string Print()
	{
		return Print(string.Empty);
	}
	public virtual string Print(string _indent)
	{
		string temp = _indent + tagName + " - " + textValue + ": ";
		for(int i=0; i<attributeNames.Length; i++)
		{
			temp += attributeNames[i] + " = " + attributes[attributeNames[i]] + " ";
		}
		for(int i=0; i<children.Length; i++)
		{
			// Children print through Print() with no indent, so only one extra level of
			// indentation is added regardless of depth.
			temp += "\n\t" + _indent + children[i].Print();
		}
		return temp;
	}

	/// <summary>
	/// Re-replaces the character references.
	/// </summary>
	/// <returns>
	/// The character references.
	/// </returns>
	/// <param name='attribute'>
	/// Attribute.
	/// </param>
	private static string ReplaceCharacterReferences(string attribute)
	{
		attribute = attribute.Replace("&lt;","<");
		attribute = attribute.Replace("&gt;",">");
		attribute = attribute.Replace("&amp;","&");
		attribute = attribute.Replace("&apos;","'");
		attribute = attribute.Replace("&quot;","\"");
		return attribute;
	}

	/// <summary>
	/// Whether the node has the specified attribute or not.
	/// </summary>
	public virtual bool HasAttribute(string attribute)
	{
		return attributes.ContainsKey(attribute);
	}

}

/// <summary>
/// Description: XML Asset.
/// </summary>
[Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/Utils/XML")]
public class kXML : kAsset 
{
	/// <summary>
	/// Parses the specified xml.
	/// </summary>
	public static XMLNode Parse(string xml)
	{
		
		int start = 0;
		int end = 0;
		
		//Base node
		XMLNode baseNode = new XMLNode();
		XMLNode currentNode = baseNode;
		
		while(xml!=null)
		{
			
			//Locates the XML first tag in the "xml" string and store its position in "start"
			start = xml.IndexOf(kConstants.XML_TAG_START, end);
			// Stop when no further start marker exists; any text after the last complete tag is
			// ignored.
			if(start<0 || start>=xml.Length) break;
			// Skip past the start marker so the tag text excludes it.
			start++;
			
			//Locates the closing/opening XML tag in the "xml" string and store its position in "end"
			end = xml.IndexOf(kConstants.XML_TAG_END, start);
			// A start marker with no matching end marker ends parsing, and that partial tag is
			// dropped.
			if(end<0 || end>=xml.Length) break;

			//Gets "length", that is, the number of elements between the two tags, and "tag", that is,
			//the current xml tag between "<" and ">"
			int length = end - start;
			// An empty tag such as "<>" yields an empty string here, and the tag[0] check below
			// would then throw.
			string tag = xml.Substring(start, length);
			
			//If the tag is the closing one '<\tag-name>'
			if(tag[0]==kConstants.XML_SLASH) currentNode = currentNode.parentNode;
			else 
			{
				//"jump=true" means that after the current tag, in some point before the next one,
				//appears another tag
				bool jump = true;
				
				//This is used when the current tag is an inline tag '<tag-name />'
				if(tag[length-1]==kConstants.XML_SLASH)
				{
					// Drop the trailing slash so ParseTag sees just the name and attributes.
					tag = tag.Substring(0, length-1);
					jump = false;
				}
				
				//Parses the tag data, store it in the current node and store the current node as the parent of this node
				XMLNode node = ParseTag(tag);
				node.parentNode = currentNode;
				// Children are appended in document order, and each append copies the array, so a
				// node with n children costs about n squared copies.
				currentNode.children = (XMLNode[])RuntimeServices.AddArrays(typeof(XMLNode), currentNode.children, new XMLNode[]{ node });
				
				//If the tag wasn't an inline tag
				if(jump)
				{
					//Moves the pointers
					int newStart = xml.IndexOf(kConstants.XML_TAG_START, end);
					// Text is only the part between this tag's end and the next start marker, so
					// text after a nested child is never stored.
					if(newStart>=0 && newStart<xml.Length)
					{
						//Checks if there is text value in the content of the tag
						string textContent = xml.Substring(end+1, newStart-end-1).Trim();
						// Turns a literal backslash-n written in the file into a real newline
						// before markup conversion.
						textContent = textContent.Replace ("\\n", "\n");
						node.textValue = kConverter.HTMLEntitiesToChar(kConverter.BBCodesToHTML(textContent));
					}
					else node.textValue = string.Empty;
					// Descend into the new node only for non-inline tags; inline tags stay at the
					// current level.
					currentNode = node;
				}
				
			}
			
		}
		
		//Returns the base node
		return baseNode;
		
	}
	
	/// <summary>
	/// Blends the children of the specified node.
	/// </summary>
	public static void BlendNodesChildren(XMLNode node, int count)
	{
		XMLNode swapNode = null;
		for(int i=0; i<count; i++)
		{
			// Random.Range with int arguments excludes the max, so indexes stay inside the array;
			// an empty children array gives 0 and indexing would throw.
			int r1 = UnityEngine.Random.Range(0, node.children.Length);
			int r2 = UnityEngine.Random.Range(0, node.children.Length);
			// Count is the number of random swap attempts; equal picks are skipped, so fewer swaps
			// may happen.
			if(r1!=r2)
			{
				swapNode = node.children[r1];
				node.children[r1] = node.children[r2];
				node.children[r2] = swapNode;
			}
		}
	}

	/// <summary>
	/// Gets random child nodes from a base node, with no exceptions.
	/// </summary>
	public static XMLNode GetRandomNodes(XMLNode baseNode, int count)
	{
		return GetRandomNodes(baseNode, count, new int[0]);
	}

	/// <summary>
	/// The last node numbers for GetRandomNodesNoRepeat.
	/// </summary>
	[NonSerialized]
	private static int[] lastNodeNumbers = new int[0];

	/// <summary>
	/// Gets random child nodes from a base node, with optional exceptions.
	/// </summary>
	public static XMLNode GetRandomNodes(XMLNode baseNode, int count, int[] exceptions)
	{
		//We need a sanity check
		if(count>baseNode.children.Length) count = baseNode.children.Length;

		//We'll be working with numbers first
		int[] numbers = new int[0];
		for(int i=0; i<baseNode.children.Length; i++)
		{
			//Search for exceptions
			bool hasException = false;
			for(int e=0; e<exceptions.Length; e++)
			{
				if(i==exceptions[e])
				{
					hasException = true;
					break;
				}
			}
			//No exceptions, so we can send this number to the list
			if(!hasException) numbers = (int[])RuntimeServices.AddArrays(typeof(int), numbers, new int[]{i});
		}
		// Clamp again after exclusions. Example: 5 children, 2 exceptions, count 4 gives count 3.
		if(count>numbers.Length) count = numbers.Length;
		
		//Shuffles the numbers
		int temp = 0;
		// Each slot swaps with any position, including itself, so every candidate index can reach
		// any slot.
		for(int i=0; i<numbers.Length; i++)
		{
			int k = UnityEngine.Random.Range(0, numbers.Length);
			temp = numbers[i];
			numbers[i] = numbers[k];
			numbers[k] = temp;
		}
		
		//Store these numbers to avoid repeats during the next cycle
		lastNodeNumbers = new int[count];
		Array.Copy(numbers, lastNodeNumbers, count);
		
		//Result node
		XMLNode resultNode = new XMLNode();
		for(int i=0; i<count; i++)
		{
			// The result shares the original child nodes; they are not copied, and their
			// parentNode still points at baseNode.
			resultNode.children = (XMLNode[])RuntimeServices.AddArrays(typeof(XMLNode), resultNode.children, new XMLNode[]{ baseNode.children[numbers[i]] });
		}
		return resultNode;
	}
	
	/// <summary>
	/// Gets random child nodes from a base node, avoiding repeated showed nodes previously by 
	/// the same method.
	/// </summary>
	public static XMLNode GetRandomNodesNoRepeat(XMLNode baseNode, int count)
	{
		// Only the last call's picks are excluded; when it picked every child, the result has no
		// children until ClearLastNodeNumbers runs.
		return GetRandomNodes(baseNode, count, lastNodeNumbers);
	}

	/// <summary>
	/// Clears the last node numbers.
	/// </summary>
	public static void ClearLastNodeNumbers()
	{
		lastNodeNumbers = new int[0];
	}
	
	/// <summary>
	/// Parses the tag.
	/// </summary>
	/// <returns>
	/// The tag.
	/// </returns>
	/// <param name='xmlTag'>
	/// XML tag.
	/// </param>
	private static XMLNode ParseTag(string xmlTag)
	{
		//Creates a new node
		XMLNode node = new XMLNode();
		
		//Here we'll store the tag name if there aren't any attributes, or the position of the first space if
		//there is one or more attributes
		int index = xmlTag.IndexOf(kConstants.XML_SPACE, 0);
		// No space means the whole tag is the name and there are no attributes.
		if(index<0) 
		{
			node.tagName = xmlTag;
			return node;
		}
		
		//there are attributes, so we store the name of the node
		node.tagName = xmlTag.Substring(0, index);
		//Stores the attributes
		string attributes = xmlTag.Substring(index, xmlTag.Length-index);
		return ParseAttributes(attributes, node);
	}
	
	/// <summary>
	/// Parses the attributes.
	/// </summary>
	/// <returns>
	/// The attributes.
	/// </returns>
	/// <param name='xmlTag'>
	/// XML tag with attributes.
	/// </param>
	private static XMLNode ParseAttributes(string xmlTag, XMLNode node)
	{

		int equalsIndex = 0;
		int startIndex = 0;
		int stopIndex = 0;
		
		//Infinite loop
		while(true)
		{
			//Locates "equals" in the text from previous position
			equalsIndex = xmlTag.IndexOf(kConstants.XML_BEGIN_QUOTE, stopIndex);
			// Each loop finds the next begin-quote marker after the previous value's end; the loop
			// stops when none is left.
			if(equalsIndex<0 || equalsIndex>xmlTag.Length) break;
			
			//Gets the attribute name from the attribute list
			startIndex = xmlTag.LastIndexOf(kConstants.XML_SPACE, equalsIndex);
			if(startIndex<0 || startIndex>xmlTag.Length) break;
			// The name runs from just after the nearest preceding space up to the marker, so
			// spaces around the marker end up inside the name.
			startIndex += 1;
			string attributeName = xmlTag.Substring(startIndex, equalsIndex-startIndex);
			
			//Gets the attribute value
			equalsIndex+=2;
			stopIndex = xmlTag.IndexOf(kConstants.XML_QUOTE, equalsIndex);
			if(stopIndex<0 || stopIndex>xmlTag.Length) break;
			int length = stopIndex - equalsIndex;
			string attributeValue = xmlTag.Substring(equalsIndex, length);
			attributeValue = attributeValue.Replace ("\\n", "\n");

			//Stores the attribute into the node, and if there is anything to translate inside
			node.attributes[attributeName] = kConverter.HTMLEntitiesToChar(kConverter.BBCodesToHTML(attributeValue));
			// A repeated name overwrites the dictionary value but is appended to attributeNames
			// again, so Print lists it twice.
			node.attributeNames = (string[])RuntimeServices.AddArrays(typeof(string), node.attributeNames, new string[]{ attributeName });
		}
		
		//Replaces character references like '&lt;' by '<' for all the attributes
		node = ReplaceCharacterReferences(node);
		return node;
	}
	
	/// <summary>
	/// Replaces the character references.
	/// </summary>
	/// <returns>
	/// The character references.
	/// </returns>
	/// <param name='node'>
	/// Node.
	/// </param>
	private static XMLNode ReplaceCharacterReferences(XMLNode node)
	{
		for(int i=0; i<node.attributeNames.Length; i++)
		{
			node.attributes[node.attributeNames[i]] = ReplaceCharacterReferences(node.attributes[node.attributeNames[i]]);
		}
		return node;
	}
	
	/// <summary>
	/// Replaces the character references by the characters they stand for.
	/// </summary>
	/// <returns>
	/// The character references.
	/// </returns>
	/// <param name='attribute'>
	/// Attribute.
	/// </param>
	private static string ReplaceCharacterReferences(string attribute)
	{
		attribute = attribute.Replace("&lt;","<");
		attribute = attribute.Replace("&gt;",">");
		attribute = attribute.Replace("&amp;","&");
		attribute = attribute.Replace("&apos;","'");
		attribute = attribute.Replace("&quot;","\"");
		return attribute;
	}
	
	/// <summary>
	/// Raises the language part changed event.
	/// </summary>
	public virtual void OnLanguageChanged(object[] @params)
	{
		// Recent picks belong to the old language's content, so clear them.
		ClearLastNodeNumbers();
	}
	
	/// <summary>
	/// Main function.
	/// </summary>
	public virtual void Main()
	{
	}
	
}
