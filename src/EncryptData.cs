/*
 * Encrypts each file in the circuit, scene and texture folders into a .dat file under
 * encriptedPath. It builds a CSV manifest in textCSV, one line per file, giving the output name
 * and the SHA-256 hex of the encrypted output. The three Encrypt methods append to that shared
 * text in the order they run.
 */
using UnityEngine;
using System.Security.Cryptography;
using System;
using System.IO;

public class EncryptData : MonoBehaviour {

	public string circuitPath;
	public string scenePath;
	public string texturePath;
	public string encriptedPath;
	/// <summary>
	/// Starts null, but string concatenation treats null as empty, so the first append works.
	/// </summary>
	string textCSV;
	
	void Start () {
	}

	void DeleteEncryptedFiles() {
	}

	void EncryptCircuits() {
		DirectoryInfo dir = new DirectoryInfo (circuitPath);
		FileInfo[] circuitList = dir.GetFiles ();
		
		foreach (FileInfo file in circuitList) {
		
			// encriptedPath is joined by plain concatenation, so it needs a trailing separator.
			// Files that differ only by extension map to the same output, which is overwritten,
			// and the manifest then lists both.
			string newName = encriptedPath + Path.GetFileNameWithoutExtension(file.Name) + ".dat";
			string realName = Path.GetFileNameWithoutExtension(file.Name) + ".dat";
			string encriptation =  EncryptManager.EncryptFile(file.FullName, newName);
			textCSV = textCSV + realName + "," + encriptation + "\n";
		}
	}
	void EncryptScenes() {
		DirectoryInfo dir = new DirectoryInfo (scenePath);
		FileInfo[] scenesList = dir.GetFiles ();
		
		foreach (FileInfo file in scenesList) {
			
			string newName = encriptedPath + Path.GetFileNameWithoutExtension(file.Name) + ".dat";
			string realName = Path.GetFileNameWithoutExtension(file.Name) + ".dat";
			string encriptation =  EncryptManager.EncryptFile(file.FullName, newName);
			textCSV = textCSV + realName + "," + encriptation + "\n";
		}
	}

	void EncryptTextures() {
		DirectoryInfo dir = new DirectoryInfo (texturePath);
		FileInfo[] texturesList = dir.GetFiles ();
		
		foreach (FileInfo file in texturesList) {
			
			string newName = encriptedPath + Path.GetFileNameWithoutExtension(file.Name) + ".dat";
			string realName = Path.GetFileNameWithoutExtension(file.Name) + ".dat";
			string encriptation =  EncryptManager.EncryptFile(file.FullName, newName);
			textCSV = textCSV + realName + "," + encriptation + "\n";
		}
	}

}
