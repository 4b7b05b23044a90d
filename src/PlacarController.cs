/*
 * Keeps a banana count per player and writes it to that player's label. Start hides the slots
 * beyond Global.numberOfPlayers and shows each starting count.
 */
using UnityEngine;

public class PlacarController : MonoBehaviour {
	
	public exSpriteFont[] arrPlacar = new exSpriteFont[4];
	
	public int[] arrBananas = new int[4];
	
	void Start () {
		for(int i = 0; i < arrPlacar.Length; i++)
		{
			arrPlacar[i].gameObject.SetActiveRecursively(i < Global.numberOfPlayers);
			// Adding zero only writes the current count, such as 0, to the label, including on
			// hidden slots.
			SomaBanana(i, 0);
		}
	}
	
	public void PlusRapidoBanana(int pPlayer)
	{
		SomaBanana(pPlayer, 1);
	}
	
	public void MinusRapidoBanana(int pPlayer)
	{
		SomaBanana(pPlayer, -1);
	}
	
	public void PlusMelhorArremessoBanana(int pPlayer)
	{
		SomaBanana(pPlayer, 1);
	}
	
	public void MinusMelhorArremessoBanana(int pPlayer)
	{
		SomaBanana(pPlayer, -1);
	}
	
	void SomaBanana(int pPlayer, int pValor)
	{
		arrBananas[pPlayer] += pValor;
		arrPlacar[pPlayer].text = arrBananas[pPlayer].ToString();
	}
}
