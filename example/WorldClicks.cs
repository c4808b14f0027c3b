using System;
using System.Collections.Generic;
using UnityEngine;

namespace Terroir.Example
{
    /// <summary>
    /// What a click on a world object does: the handlers the scene wires to each kind of object (a
    /// tile's click calls the tile's methods, a marker's click its ClickedNotification, ...). A
    /// click goes to the first object, from the one clicked up through its parents, that has a
    /// handler; a hidden marker lets the click through to the tile below it.
    /// </summary>
    internal static class WorldClicks
    {
        private static readonly List<KeyValuePair<Type, Action<Component>>> Handlers = new List<KeyValuePair<Type, Action<Component>>>
        {
            Handler<ChateauNotification>(marker => marker.ClickedChateau()),
            Handler<AbstractNotification>(marker => marker.ClickedNotification()),
            Handler<WorkersOffice>(office => office.ClickedOffice()),
            // Every tile: an offered tile opens its purchase popup.
            Handler<Tile>(tile => tile.ShowMenu()),
            // A planting tile: the selected worker action, else its status popup.
            Handler<PlantingTiles>(tile => { tile.UseOfficeIcons(); tile.ResetForOffice(); }),
            Handler<ForestTile>(tile => tile.CheckClearForest()),
            Handler<PlainsTile>(tile => { tile.CheckPlantForest(); tile.ShowEmptyLot(); }),
        };

        private static KeyValuePair<Type, Action<Component>> Handler<T>(Action<T> action) where T : Component
        {
            return new KeyValuePair<Type, Action<Component>>(typeof(T), c => action((T)c));
        }

        public static void Click(GameObject go)
        {
            // The menus' full-screen background catches the click before it reaches the world.
            if (UnityEngine.Object.FindObjectOfType<Background>() != null)
            {
                throw new CommandException("an open menu is in front of the world");
            }

            for (Transform t = go.transform; t != null; t = t.parent)
            {
                if (!IsHiddenMarker(t.gameObject) && Handle(t.gameObject))
                {
                    return;
                }
            }
            throw new CommandException(go.name + " does nothing when clicked");
        }

        private static bool IsHiddenMarker(GameObject go)
        {
            bool marker = go.GetComponent<ChateauNotification>() != null || go.GetComponent<AbstractNotification>() != null;
            SpriteRenderer sprite = go.GetComponent<SpriteRenderer>();
            return marker && sprite != null && !sprite.enabled;
        }

        private static bool Handle(GameObject go)
        {
            bool handled = false;
            foreach (KeyValuePair<Type, Action<Component>> handler in Handlers)
            {
                Component component = go.GetComponent(handler.Key);
                if (component != null)
                {
                    handler.Value(component);
                    handled = true;
                }
            }
            return handled;
        }
    }
}
