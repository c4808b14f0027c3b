/*
 * Hides itself on Awake and, once opened, sends the player to the cellar menu, the store-to-limit
 * popup or the chateau upgrade, opening the target before hiding itself.
 */
using UnityEngine;

public class NotEnoughSpacePopup : MonoBehaviour {

  [SerializeField] private StoreToLimitPopup storeToLimitPopup;

  // Use this for initialization
  private void Awake () {
    // Starts hidden until OpenPopup is called.
    ClosePopup();
  }
  
  public void OpenPopup() {
    this.gameObject.SetActive( true );
  }
  
  public void OpenCellar() {

    VisualCellarManager.instance.ShowCellarMenu(true);

    this.gameObject.SetActive( false );
  }
  
  public void StoreToLimit() {
    storeToLimitPopup.OpenPopup();
    this.gameObject.SetActive( false );
  }
  
  public void OpenChateau() {
    
    ChateauUpgrade.instance.OpenChateauUpgrade(true);
    
    this.gameObject.SetActive( false );
  }
  
  public void ClosePopup() {
    this.gameObject.SetActive( false );
  }

}
