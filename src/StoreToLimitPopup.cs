/*
 * Lets the player pick how many barrels of each processing wine to keep within the cellar's barrel
 * space. OpenPopup fills one WineStore row per processing wine. EndedQuantityInput shows the space
 * left and blocks storing when it turns negative. StoreItem writes the chosen counts back, drops
 * wines set to zero or sitting in inactive rows, then calls the ageing manager's Done.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreToLimitPopup : MonoBehaviour {
  
  [SerializeField] private AgeingManager ageingManager;
  [SerializeField] private CellarManager cellar;
  [SerializeField] private Text availableStorage;
  [SerializeField] private Button storeButton;
  
  private WineStore[] wineStores;
  
  private void Awake () {
    // Passing true includes inactive rows, so rows that OpenPopup hides are still found later.
    wineStores = GetComponentsInChildren<WineStore>( true );
    ClosePopup();
  }
  
  public void OpenPopup() {
    this.gameObject.SetActive( true );
    
    foreach ( WineStore store in wineStores ) {
      store.gameObject.SetActive( false );
    }
    
    var wines = GameManager.instance.processingWines;
    
    for ( int i = 0; i < wines.Count; i++ ) {
      var wine = wines[ i ];
      // Row i stays paired with wine i, which StoreItem relies on when it reads the quantities
      // back.
      wineStores[ i ].Init( wine.grapeType, wine.numBarrels );
    }
    availableStorage.text = cellar.GetBarrelSpace().ToString();
  }
  
  public void ClosePopup() {
    this.gameObject.SetActive( false );
  }
  
  public void ResetPopup() {
    
    foreach ( WineStore store in wineStores ) {
      store.Reset();
    }
    
    ClosePopup();
  }
  
  public void StoreItem() {
    
    var wines = GameManager.instance.processingWines;
    var removeWines = new System.Collections.Generic.List<Wine>();
    
    for ( int i = 0; i < wines.Count; i++ ) {
      var store = wineStores[ i ];
      if ( store.gameObject.activeInHierarchy ) {
        var wine = wines[ i ];
        wine.numBarrels = store.currentQuantity;
        if ( wine.numBarrels <= 0 ) {
          removeWines.Add( wine );
        }
      } else {
        // A closed row leaves its wine out, as zero barrels do.
        removeWines.Add( wines[ i ] );
      }
    }
    
    // Removal waits until the loop ends, so wine indexes still match row indexes during the scan.
    foreach ( var wine in removeWines ) {
      GameManager.instance.processingWines.Remove( wine );
    }
    
    ageingManager.Done();
    
    ClosePopup();
  }

  public void EndedQuantityInput( string numEntered ) {
    
    int totalWineStored = 0;
    foreach ( WineStore store in wineStores ) {
      if ( store.gameObject.activeInHierarchy ) {
        totalWineStored += store.currentQuantity;
      }
    }
    
    int totalBarrelSpace = cellar.GetBarrelSpace();
    
    // For example, 10 barrels of space with rows set to 4 and 8 leaves -2, which is shown in red
    // with storing disabled.
    int result = totalBarrelSpace - totalWineStored;
    
    availableStorage.text = string.Empty + result;
    
    if ( result >= 0 ) {
      availableStorage.color = Color.black;
      storeButton.interactable = true;
    } else {
      availableStorage.color = Color.red;
      storeButton.interactable = false;
    }
  }
}
