/*
 * Shows the player's inventory in a form where actions and barrels can be combined into weapons,
 * and weapons can be equipped, unequipped or taken apart. Each list shows the inventory items
 * whose runtime type matches exactly, in inventory order. A selected row is turned back into an
 * item by counting matching items, so list contents and inventory order must stay in step. After
 * an inventory change the lists are rebuilt and their selections cleared. A second form, built on
 * demand, lists every item for discarding. The screen exits once no forms remain.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using ModShooter.GameSystem;
using ModShooter.GameSystem.Entities;
using XnaConsole;
using xWinFormsLib;
using System;
using Action = ModShooter.GameSystem.Entities.Action;

namespace ModShooter.ScreenSystem
{
  public class InventoryScreen : GameScreen
  {
    private FormCollection formCollection;
    private Player player;

    /// <summary>
    /// Top-left offset shared by the main form, its first list and the discard form's item list.
    /// </summary>
    private Vector2 origin = new Vector2(30, 30);
    private Vector2 textSpacing = new Vector2(10, 10);
    private const float buttonSpacingY = 10;

    public InventoryScreen(Player player)
    {
      this.player = player;
    }

    public override void Initialize()
    {
      base.Initialize();
      // Needs the game to be the concrete ModShooter type so its graphics field can be passed by
      // reference.
      formCollection = new FormCollection(ScreenManager.Game.Window, ScreenManager.Game.Services, ref ((ModShooter)ScreenManager.Game).graphics);
      FormCollection.IsCursorVisible = false;
      formCollection.Add(new Form("inv", "Inventory", new Vector2(600, 400), origin, Form.BorderStyle.Flat));
      formCollection["inv"].Style = Form.BorderStyle.Flat;

      // Each type list is filled from the inventory at build time and is rebuilt by
      // RefreshInventoryLists whenever the inventory changes.
      formCollection["inv"].Controls.Add(new Listbox("Actions", origin, 130, 120, createItemList(typeof(Action))));
      (formCollection["inv"]["Actions"] as Listbox).OnSelect += actionInfo_Refresh;
      (formCollection["inv"]["Actions"] as Listbox).OnChangeSelection += actionInfo_Refresh;

      formCollection["inv"].Controls.Add(new Listbox("Barrels", new Vector2(170, 30), 130, 120, createItemList(typeof(Barrel))));
      (formCollection["inv"]["Barrels"] as Listbox).OnSelect += barrelInfo_Refresh;
      (formCollection["inv"]["Barrels"] as Listbox).OnChangeSelection += barrelInfo_Refresh;

      formCollection["inv"].Controls.Add(new Button("createWeapon", new Vector2(130, 170), "Create Weapon", Color.White, Color.Black));

      // The handlers run in subscription order, so the weapon is assembled before the three info
      // boxes are rebuilt. Because assembly clears the selections, the info boxes end up empty.
      formCollection["inv"]["createWeapon"].OnRelease += createWeapon_OnPress;
      formCollection["inv"]["createWeapon"].OnRelease += weaponInfo_Refresh;
      formCollection["inv"]["createWeapon"].OnRelease += actionInfo_Refresh;
      formCollection["inv"]["createWeapon"].OnRelease += barrelInfo_Refresh;

      // The info boxes start empty and are filled by the refresh handlers from whichever row is
      // selected.
      formCollection["inv"].Controls.Add(new Listbox("actionInfo", new Vector2(30,200), 130, 120, new string[] { }));
      formCollection["inv"].Controls.Add(new Listbox("barrelInfo", new Vector2(170,200), 130, 120, new string[] {}));


      formCollection["inv"].Controls.Add(new Listbox("Weapons", new Vector2(310, 30), 130, 120, createItemList(typeof(Weapon))));
      formCollection["inv"]["Weapons"].OnRelease += weaponInfo_Refresh;
      (formCollection["inv"]["Weapons"] as Listbox).OnChangeSelection += weaponInfo_Refresh;
      (formCollection["inv"]["Weapons"] as Listbox).OnSelect += weaponInfo_Refresh;

      formCollection["inv"].Controls.Add(new Listbox("weaponInfo", new Vector2(310, 200), 130, 120, new string[] { }));

      formCollection["inv"].Controls.Add(new Button("equipWeapon", new Vector2(450, 30), "Equip", Color.White, Color.Black));

      formCollection["inv"]["equipWeapon"].OnRelease += equipWeapon_OnRelease;

      formCollection["inv"].Controls.Add(new Button("dequipWeapon", new Vector2(450, 60), "Unequip", Color.White, Color.Black));

      formCollection["inv"]["dequipWeapon"].OnRelease += dequipWeapon_OnRelease;

      // Disassembly is followed by the same info-box refreshes as creation.
      formCollection["inv"].Controls.Add(new Button("disassembleWeapon", new Vector2(450, 90), "Disassemble Weapon", Color.White, Color.Black));
      formCollection["inv"]["disassembleWeapon"].OnRelease += disassembleWeapon_OnRelease;
      formCollection["inv"]["disassembleWeapon"].OnRelease += weaponInfo_Refresh;
      formCollection["inv"]["disassembleWeapon"].OnRelease += actionInfo_Refresh;
      formCollection["inv"]["disassembleWeapon"].OnRelease += barrelInfo_Refresh;

      formCollection["inv"].Controls.Add(new Button("dropItem", new Vector2(450, 350), "Discard Item", Color.White, Color.Black));
      formCollection["inv"]["dropItem"].OnRelease += dropItem_OnRelease;

      formCollection["inv"].Show();
    }

    /// <summary>
    /// Maps the selected row to the inventory by counting only items whose type is exactly Weapon.
    /// With inventory [Barrel, Weapon, Action, Weapon] and row 1, the first Weapon drops index from
    /// 1 to 0 and the Weapon at position 3 is returned. With no selection the result is null.
    /// </summary>
    private Weapon GetSelectedWeapon()
    {
      Weapon weapon = null;
      if ((formCollection["inv"]["Weapons"] as Listbox).SelectedIndex < 0)
        return null;
      int index = (formCollection["inv"]["Weapons"] as Listbox).SelectedIndex;
      for (int i = 0; i < player.Inventory.Count; i++)
      {
        if (player.Inventory[i].GetType() == typeof(Weapon))
        {
          if (index == 0)
          {
            weapon = (Weapon)player.Inventory[i];
            break;
          }
          index--;
        }
      }
      return weapon;
    }

    /// <summary>
    /// Same row-to-item counting as GetSelectedWeapon, but for items of exactly type Action.
    /// </summary>
    private Action GetSelectedAction()
    {
      Action action = null;
      if ((formCollection["inv"]["Actions"] as Listbox).SelectedIndex < 0)
        return null;
      int index = (formCollection["inv"]["Actions"] as Listbox).SelectedIndex;
      for (int i = 0; i < player.Inventory.Count; i++)
      {
        if (player.Inventory[i].GetType() == typeof(Action))
        {
          if (index == 0)
          {
            action = (Action)player.Inventory[i];
            break;
          }
          index--;
        }
      }
      return action;
    }

    /// <summary>
    /// Same row-to-item counting as GetSelectedWeapon, but for items of exactly type Barrel.
    /// </summary>
    private Barrel GetSelectedBarrel()
    {
      Barrel barrel = null;
      if ((formCollection["inv"]["Barrels"] as Listbox).SelectedIndex < 0)
        return null;
      int index = (formCollection["inv"]["Barrels"] as Listbox).SelectedIndex;
      for (int i = 0; i < player.Inventory.Count; i++)
      {
        if (player.Inventory[i].GetType() == typeof(Barrel))
        {
          if (index == 0)
          {
            barrel = (Barrel)player.Inventory[i];
            break;
          }
          index--;
        }
      }
      return barrel;
    }

    /// <summary>
    /// The discard list holds every inventory item in order, so its row index is used directly as
    /// the inventory index. This works only while the discard form exists.
    /// </summary>
    private Item GetSelectedItem()
    {
      if ((formCollection["drop"]["Items"] as Listbox).SelectedIndex < 0)
        return null;
      else
        return player.Inventory[(formCollection["drop"]["Items"] as Listbox).SelectedIndex];
    }

    /// <summary>
    /// Clearing each selection keeps a stale row from pointing at a different item after the lists
    /// are rebuilt.
    /// </summary>
    private void RefreshInventoryLists()
    {
      (formCollection["inv"]["Actions"] as Listbox).Items = new List<string>(createItemList(typeof(Action)));
      (formCollection["inv"]["Actions"] as Listbox).SelectedIndex = -1;
      (formCollection["inv"]["Barrels"] as Listbox).Items = new List<string>(createItemList(typeof(Barrel)));
      (formCollection["inv"]["Barrels"] as Listbox).SelectedIndex = -1;
      (formCollection["inv"]["Weapons"] as Listbox).Items = new List<string>(createItemList(typeof(Weapon)));
      (formCollection["inv"]["Weapons"] as Listbox).SelectedIndex = -1;
    }

    /// <summary>
    /// Lists every item regardless of type, which lets GetSelectedItem index the inventory
    /// directly.
    /// </summary>
    private void RefreshDropLists()
    {
      List<string> items = new List<string>();
      for (int i = 0; i < player.Inventory.Count; i++)
      {
        items.Add(player.Inventory[i].Name);
      }
      (formCollection["drop"]["Items"] as Listbox).Items = items;
      (formCollection["drop"]["Items"] as Listbox).SelectedIndex = -1;
    }

    /// <summary>
    /// A null weapon yields an empty list, which blanks the info box; the other stats builders
    /// behave the same way.
    /// </summary>
    private List<string> CreateWeaponStats(Weapon weapon)
    {
      List<string> stats = new List<string>();
      if (weapon != null)
      {
        stats.Add("Damage: " + weapon.Damage);
        stats.Add("Clip size: " + weapon.AmmoCapacity);
        stats.Add("Shots/second: " + weapon.FireRate);
        stats.Add("Auto: " + weapon.IsAuto);
      }
      return stats;
    }

    private List<string> CreateBarrelStats(Barrel barrel)
    {
      List<string> stats = new List<string>();
      if (barrel != null)
      {
        // The ammo type is shown alone, converted to text by string concatenation.
        stats.Add("" + barrel.AmmoType);
        stats.Add("Quality: " + barrel.Quality);
        stats.Add("Length: " + barrel.Length);
      }
      return stats;
    }

    private List<string> CreateActionStats(Action action)
    {
      List<string> stats = new List<string>();
      if (action != null)
      {
        stats.Add("" + action.AmmoType);
        stats.Add("Quality: " + action.Quality);
        stats.Add("Shots/second: " + action.FireRate);
        stats.Add("Clip Size: " + action.AmmoCapacity);
        stats.Add("Auto: " + action.IsAuto);
      }
      return stats;
    }

    private void equipWeapon_OnRelease(object obj, EventArgs e)
    {
      Weapon weapon = GetSelectedWeapon();
      // The message appears only when EquipWeapon reports success. The weapon name is read
      // afterwards, so success is expected only for a non-null weapon.
      if (player.EquipWeapon(weapon))
      {
        RefreshInventoryLists();
        MessageBox mdg = new MessageBox(new Vector2(350, 100),
                          "Weapon Equipped",
                          weapon.Name + " was equipped",
                          MessageBox.Type.OK);
        formCollection.Add(mdg);
      }
    }

    private void dequipWeapon_OnRelease(object obj, EventArgs e)
    {
      // The lists are not refreshed after unequipping.
      player.DequipWeapon();
    }

    private void disassembleWeapon_OnRelease(object obj, EventArgs e)
    {
      Weapon weapon  = null;
      weapon = GetSelectedWeapon();
      // The lists are rebuilt only when DisassembleWeapon reports success.
      if(player.DisassembleWeapon(weapon))
      {
        RefreshInventoryLists();
        MessageBox mdg = new MessageBox(new Vector2(350, 100),
                          "Weapon Disassembled!",
                          weapon.Name + " was disassembled!",
                          MessageBox.Type.OK);
        formCollection.Add(mdg);
      }
    }

    private void createWeapon_OnPress(object obj, EventArgs e)
    {
      MessageBox mdg;
      Action action = null;
      Barrel barrel = null;
      action = GetSelectedAction();
      barrel = GetSelectedBarrel();
      // Returns silently unless both an action and a barrel are selected.
      if (action == null || barrel == null)
        return;
      // A false result is reported to the player as mismatched ammo types.
      if(player.AssembleWeapon(action, barrel))
      {
        RefreshInventoryLists();
        mdg = new MessageBox(new Vector2(350, 100),
                          "Weapon Created!",
                          action.Name + " and " + barrel.Name + " combined!",
                          MessageBox.Type.OK);
        formCollection.Add(mdg);
      }
      else
      {
        mdg = new MessageBox(new Vector2(350, 100),
                          "Incompatible types!",
                          "The ammo types must be the same!",
                          MessageBox.Type.OK);
        formCollection.Add(mdg);
      }
    }

    private void actionInfo_Refresh(object obj, EventArgs e)
    {
      Action action = GetSelectedAction();
      ((formCollection["inv"]["actionInfo"]) as Listbox).Items = CreateActionStats(action);
    }

    private void barrelInfo_Refresh(object obj, EventArgs e)
    {
      Barrel barrel = GetSelectedBarrel();
      ((formCollection["inv"]["barrelInfo"]) as Listbox).Items = CreateBarrelStats(barrel);
    }

    private void weaponInfo_Refresh(object obj, EventArgs e)
    {
      Weapon weapon = GetSelectedWeapon();
      ((formCollection["inv"]["weaponInfo"]) as Listbox).Items = CreateWeaponStats(weapon);
    }
    
    private void dropItem_OnRelease(object obj, EventArgs e)
    {
      // Each press adds a new form named drop, and the discard handlers look up their controls by
      // that name.
      formCollection.Add(new Form("drop", "Discard Item", new Vector2(400, 500), new Vector2(60,60), Form.BorderStyle.Flat));
      formCollection["drop"].Style = Form.BorderStyle.Flat;
      // The layout is derived from the form size. For a form width of 400, the item list is (400 -
      // 30) / 2 = 185 wide at x 30, and the info list starts at 30 + 185 = 215 with width 400 / 2
      // - 30 = 170. Both lists are the form height minus 100 tall, and the button sits at half the
      // width, 50 above the bottom.
      Listbox items = new Listbox("Items", origin, (int)((formCollection["drop"].Width - origin.X) / 2), (int)formCollection["drop"].Height - 100, new string[] { });
      Listbox itemInfo = new Listbox("itemInfo", new Vector2(items.X + items.Width, origin.Y), (int)(formCollection["drop"].Width / 2 - origin.X), (int)formCollection["drop"].Height - 100, new string[] { });
      Button discardButton = new Button("discardButton", new Vector2(formCollection["drop"].Width / 2, (int)formCollection["drop"].Height - 100 + 50), "Discard", Color.White, Color.Black);
      formCollection["drop"].Controls.Add(items);
      formCollection["drop"]["Items"].OnRelease += itemInfo_Refresh;
      formCollection["drop"].Controls.Add(itemInfo);
      formCollection["drop"].Controls.Add(discardButton);
      formCollection["drop"]["discardButton"].OnRelease += discardButton_Release;
      // Fills the new item list before the form is shown.
      RefreshDropLists();
      formCollection["drop"].Show();
    }

    /// <summary>
    /// Unlike the type lists, this picks stats with is checks, so a subclass gets its base type's
    /// stats. Weapon is tested first. When nothing is selected the info box is left unchanged.
    /// </summary>
    private void itemInfo_Refresh(object obj, EventArgs e)
    {
      Item item = GetSelectedItem();
      if (item != null)
      {
        if (item is Weapon)
          ((formCollection["drop"]["itemInfo"]) as Listbox).Items = CreateWeaponStats(item as Weapon);
        else if (item is Action)
          ((formCollection["drop"]["itemInfo"]) as Listbox).Items = CreateActionStats(item as Action);
        else if (item is Barrel)
          ((formCollection["drop"]["itemInfo"]) as Listbox).Items = CreateBarrelStats(item as Barrel);
        else
          ((formCollection["drop"]["itemInfo"]) as Listbox).Items = new List<string>();
      }
    }

    private void discardButton_Release(object obj, EventArgs e)
    {
      Item item = GetSelectedItem();
      if (item != null)
      {
        // Both lists are rebuilt afterwards so the row indices keep matching the shrunken
        // inventory.
        player.Inventory.Remove(item);
        RefreshDropLists();
        RefreshInventoryLists();
      }
    }

    public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
    {
      formCollection.Update(gameTime);
      // The form count comes from FormCollection, not this instance. When it reaches zero, as when
      // every form is closed, the screen removes itself.
      if (FormCollection.Count == 0)
        ExitScreen();
      base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
    }

    public override void Draw(GameTime gameTime)
    {
      // Render comes before Draw, matching the library's two-pass drawing.
      formCollection.Render();
      formCollection.Draw();
      base.Draw(gameTime);
    }

    public override void Dispose()
    {
      formCollection.Dispose();
      base.Dispose();
    }

    private string[] createItemList(Type target)
    {
      // With no player every list starts empty.
      if (player == null)
        return new string[] { };
      List<string> names = new List<string>();
      for (int i = 0; i < player.Inventory.Count; i++)
      {
        // The exact type match keeps subclasses out of these lists, in step with the GetSelected
        // methods' counting.
        if (player.Inventory[i].GetType() == target)
          names.Add(player.Inventory[i].Name);
      }
      return names.ToArray();
    }
  }
}
