/*
 * Builds the in-game social menu tree and handles what its items do: the player name, account
 * management, save slots, account switching, friends, feedback, the leaderboard, chat and problem
 * reports. Each submenu gets its children from its own on_populate callback. The addNodeToCurrent
 * helpers build the tree by moving a cursor (current_node) down and up and recording
 * last_node_created, so calls must stay in Begin/Finish order. Actions start network procedures
 * from ProcFactory or SocialUtilities. Their completion callbacks update shared lists in
 * SocialUtilities and call scene.repopulate on the stored submenu nodes (amiciNode, feedbackNode,
 * classificaNode). Paging and sort state live in fields here: nextPageIndex, current_sorting_mode
 * and classifica_start.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using ProjectOne;

/// <summary>
/// The root social menu node. The builder helpers below attach new nodes to current_node, so every
/// populate callback that uses them first points current_node at the node it is filling.
/// </summary>
class Node_Menu_Social : Node_Menu_MainMenu{
/// <summary>
/// Name-to-rank table that h_drawFriendNameWithRank checks first; a name not found here falls back
/// to the rank in SocialUtilities.friendsList.
/// </summary>
public Dictionary<string, int> friend_rank = new Dictionary<string, int>();
/// <summary>
/// Passed to User_RecoverAccount_Proc when an account is recovered or linked.
/// </summary>
public static List<string> account_names = new List<string>();
/// <summary>
/// Index of the feedback sort option last chosen (0, 1 or 2, in the order the options are added).
/// It is reused when loading the next page and when reloading after a new feedback is posted.
/// </summary>
public static int current_sorting_mode = 0;
/// <summary>
/// Feedback page to request. A new sort or a new post resets it to 0, and each "next page" adds 1.
/// </summary>
int nextPageIndex;
/// <summary>
/// Submenu nodes saved when they are populated, so that async completion callbacks know which
/// subtree to repopulate.
/// </summary>
public ThreeNode amiciNode,feedbackNode,classificaNode,rpoNode;
/// <summary>
/// Builder cursor: new nodes are attached to current_node, and last_node_created lets the caller
/// set flags on the node it just added.
/// </summary>
ThreeNode last_node_created, current_node;
/// <summary>
/// Leaderboard page size. classifica_start is the offset of the first row requested; for example,
/// after two "next page" clicks it is 20.
/// </summary>
const int classifica_item_per_page = 10;
int classifica_start = 0;
/// <summary>
/// The label and the value 4 go to the base menu constructor, and on_populate_social is installed
/// as the callback that fills this node.
/// </summary>
public Node_Menu_Social() : base(ProjectOne.Vocab.mm_social,4){
on_populate = on_populate_social;
}
/// <summary>
/// Fills the root: a header with the player name, six submenus whose children come from their own
/// callbacks, then chat and report actions. A translation report action is added only while a beta
/// language is active.
/// </summary>
void on_populate_social(ThreeNode node){
	// is_guest is true when no username is stored, meaning the player is a guest. Chat and other
	// online-account actions stay disabled for guests.
	bool is_guest = string.IsNullOrEmpty(RPG.Preferences.username);
	// Resets the cursor so the top-level items attach to this node and not to a node left over
	// from an earlier populate.
	last_node_created = null;
	current_node = this;
	// Falls back to "Guest_" plus the account number when no display name is set; for example,
	// account 3 shows "Guest_3". The header is only a label and cannot be selected.
	addNodeToCurrent(new Node_UserName(
		string.IsNullOrEmpty(RPG.Preferences.displayname)? 
		string.Format("Guest_{0}",RPG.Preferences.account_number) : RPG.Preferences.displayname));
	last_node_created.selectable = false;

	addNodeToCurrent(new Node_Menu(Vocab.soc_manage_account));
	last_node_created.on_populate = on_populate_ActiveAccountSubTree;

	addNodeToCurrent(new Node_Menu(Vocab.soc_manage_game));
	last_node_created.on_populate = on_populate_game_slots;

	addNodeToCurrent(new Node_Menu(Vocab.soc_change_account));
	last_node_created.on_populate = on_populate_AccountSubTree;

	addNodeToCurrent(new Node_Menu(Vocab.soc_friends));
	last_node_created.on_populate = on_populate_friendlist;

	addNodeToCurrent(new Node_Menu(Vocab.feedback));
	last_node_created.on_populate = on_populate_feedbacks;

	addNodeToCurrent(new Node_Menu(Vocab.leaderboard));
	last_node_created.on_populate = on_populate_classifica;
	
	// Chat works by setting the next scene to "chat" and exiting the current scene. It needs the
	// cached online state and a registered user.
	addNodeToCurrent(new Node_Menu(Vocab.soc_chat[0], (node2,index) => {
		Globals.game_temp.next_scene = "chat";
		scene.Esci();
	}));
	last_node_created.selectable = last_node_created.enabled = JalraDex.WebServices.isOnline_cached && is_guest==false;

	addNodeToCurrent(new Node_Menu(Vocab.soc_report_problem[0], (node2,index) => {
		ApplicationUtilities.supportMail();
		SocialUtilities.ShowMessage(Vocab.soc_report_problem[3]);
	}));
	last_node_created.selectable = last_node_created.enabled = JalraDex.WebServices.isOnline_cached;
	// A null beta_lang and the value "none" both mean no beta translation is active, so no
	// translation-report item is shown.
	if(Globals.game_strings.beta_lang != null && Globals.game_strings.beta_lang != "none")
	{
		addNodeToCurrent(new Node_Menu(Vocab.soc_report_problem[5], (node2,index) => {
			ApplicationUtilities.supportMail("Translation");
			SocialUtilities.ShowMessage(Vocab.soc_report_problem[3]);
		}));
		last_node_created.selectable = last_node_created.enabled = JalraDex.WebServices.isOnline_cached;
	}
}

/// <summary>
/// Lists every slot index from 0 to MAXSLOTS-1. The slot in use is a plain label. Any other slot
/// becomes a branch: a saved slot offers load, plus delete for slots other than 0, and an empty
/// slot offers load only. The labels for load differ for guests.
/// </summary>
void on_populate_game_slots(ThreeNode t)
{
	current_node = t;
	for(int i=0;i<AccountUtilities.MAXSLOTS;i++){
		if(i == RPG.Preferences.instance.account.slot_id){
			addNodeToCurrent(new Node_Menu(string.Format(Vocab.account_options[0],i)));
		}else{
			if(Scene_File.save_exists(i)){
				// Copies the loop variable so each lambda keeps its own slot number; a C# for-loop
				// variable is shared across iterations and would read MAXSLOTS when the lambda
				// runs.
				int slot_id = i;
				addNodeToCurrentAndBegin(new Node_Menu(string.Format(Vocab.account_options[1],i)));
				{
					string label = Vocab.account_options[2];
					if(string.IsNullOrEmpty(RPG.Preferences.username)){
						label = Vocab.account_options[3];
					}
					addNodeToCurrent(new Node_Menu(label,(p,pp)=>{
						LoadSaveUtilities.load_game_slot(slot_id);
					}));
				}
				// Slot 0 cannot be deleted, so it gets a non-selectable note instead of a delete
				// action.
				if(slot_id == 0)
				{
					addNodeToCurrent(new Node_Menu(Vocab.account_options[4]));
					last_node_created.selectable = false;
				}
				else
				{
					addNodeToCurrent(new Node_Menu(Vocab.account_options[5],(node,pp)=>
					{
						LoadSaveUtilities.delete_game_slot(slot_id);
				 		// node.parent is the slot branch and node.parent.parent is the slots menu,
				 		// which is rebuilt so the deleted slot shows its empty-slot form.
				 		scene.repopulate(node.parent.parent);
					}));
				}
			}else{
				int slot_id = i;
				addNodeToCurrentAndBegin(new Node_Menu(string.Format(Vocab.account_options[6],i)));
				{
					string label = Vocab.account_options[7];
					if(string.IsNullOrEmpty(RPG.Preferences.username)){
						label = Vocab.account_options[8];
					}
					addNodeToCurrent(new Node_Menu(label,(p,pp)=>{
						LoadSaveUtilities.load_game_slot(slot_id);
					}));
				}
			}
			// Climbs back out of the slot branch entered by addNodeToCurrentAndBegin. Only slots
			// other than the current one descend, so only they climb back.
			setCurrentNodeToParent();
		}
	}
}

/// <summary>
/// Adds a send-request action and a friend-list node under t. Inside the list there are up to three
/// sections (incoming requests, friends, sent requests), each with a heading shown only when the
/// section has entries, and the unban action comes last. Action callbacks read the friend name back
/// through p.parent.value.
/// </summary>
void generateFriendSubTree(ThreeNode t)
{
	bool is_guest = string.IsNullOrEmpty(RPG.Preferences.username);

	Node_Menu nuova_richiesta = new Node_Menu(Vocab.soc_fri_send_new_request,(p,pp)=>{
		InsertNameForRequest();
	});
	nuova_richiesta.selectable = nuova_richiesta.enabled = JalraDex.WebServices.isOnline_cached && is_guest==false;
	t.add_child(nuova_richiesta);
	
	Node_Menu amici = new Node_Menu(Vocab.soc_friend_list);
	t.add_child(amici);

	// From here t walks the tree by hand: it moves into each entry to add that entry's actions,
	// then steps back to the list node.
	t = amici;
	if(SocialUtilities.friendsList.Where(x=>x.type == FriendConnection.ConnectionType.IncomingRequest).ToList().Count >= 1)
	{
		Node_Menu section_heading = new Node_Menu(Vocab.soc_fri_INCOMING_REQUESTS,null);
		section_heading.enabled = section_heading.selectable = false; 
		t.add_child(section_heading);
	}

	foreach(FriendConnection c in SocialUtilities.friendsList.Where(x=>x.type == FriendConnection.ConnectionType.IncomingRequest)){
		// The node value is the friend's name, which both the rank lookup in the draw handler and
		// the accept/refuse handlers use.
		ThreeNode n = new ThreeNode(c.name,h_drawFriendNameWithRank,null);

		t.add_child(n);
		t = n;
		t.add_child(new Node_Menu(Vocab.soc_fri_accept,(p,pp)=>{acceptInReq(p);}){selectable = JalraDex.WebServices.isOnline_cached,enabled = JalraDex.WebServices.isOnline_cached});
		t.add_child(new Node_Menu(Vocab.soc_fri_refuse,(p,pp)=>{refuseInReq(p);}){selectable = JalraDex.WebServices.isOnline_cached,enabled = JalraDex.WebServices.isOnline_cached});
		t.add_child(new Node_Menu(Vocab.soc_fri_refuse_ban,(p,pp)=>{refuseAndLockInReq(p);}){selectable = JalraDex.WebServices.isOnline_cached,enabled = JalraDex.WebServices.isOnline_cached});
		t=t.parent;
	}
	if(SocialUtilities.friendsList.Where(x=>x.type == FriendConnection.ConnectionType.Friendship).ToList().Count >= 1)
	{
		Node_Menu section_heading = new Node_Menu(Vocab.soc_fri_FRIEND_LIST,null);
		section_heading.enabled = section_heading.selectable = false; 
		t.add_child(section_heading);
	}
	foreach(FriendConnection c in SocialUtilities.friendsList.Where(x=>x.type == FriendConnection.ConnectionType.Friendship)){

		ThreeNode n = new ThreeNode(
			c.name,
			h_drawFriendNameWithRank,null);
		t.add_child(n);
		t = n;
		// A challenge also needs exactly four actors in the party.
		t.add_child(new Node_Menu(Vocab.soc_fri_challenge,(p,pp)=>{challengeFriend(p);}){selectable=JalraDex.WebServices.isOnline_cached && Globals.game_party.actors.Count == 4,enabled=JalraDex.WebServices.isOnline_cached && Globals.game_party.actors.Count == 4});
		t.add_child(new Node_Menu(Vocab.soc_fri_remove,(p,pp)=>{removeFriend(p);}){selectable=JalraDex.WebServices.isOnline_cached,enabled=JalraDex.WebServices.isOnline_cached});
		t.add_child(new Node_Menu(Vocab.sendMessage,(p,pp)=>{sendMessageFriend(p);}){selectable=JalraDex.WebServices.isOnline_cached,enabled=JalraDex.WebServices.isOnline_cached});
		t=t.parent;
	}
	if(SocialUtilities.friendsList.Where(x=>x.type == FriendConnection.ConnectionType.OutgoingRequest).ToList().Count >= 1)
	{
		Node_Menu section_heading = new Node_Menu(Vocab.soc_fri_REQUESTS_SENT,null);
		section_heading.enabled = section_heading.selectable = false; 
		t.add_child(section_heading);
	}
	foreach(FriendConnection c in SocialUtilities.friendsList.Where(x=>x.type == FriendConnection.ConnectionType.OutgoingRequest)){
		// Sent requests use a plain Node_Menu, so no rank is drawn next to them.
		Node_Menu n = new Node_Menu(c.name,null);
		t.add_child(n);
		t=n;
		t.add_child(new Node_Menu(Vocab.cancel,(p,pp)=>{removeOutReq(p);}){selectable=JalraDex.WebServices.isOnline_cached,enabled=JalraDex.WebServices.isOnline_cached});
		t=t.parent;
	}
	// Steps from the friend-list node back to the original t, so the unban action sits beside the
	// list and not inside it.
	t = t.parent;//amici
	t.add_child(new Node_Menu(Vocab.soc_fri_unban_user,(p,pp)=>{UnlockUser(p);}){selectable=JalraDex.WebServices.isOnline_cached && is_guest==false,enabled=JalraDex.WebServices.isOnline_cached && is_guest==false});
}

/// <summary>
/// Follows the draw-handler contract: with a null pos it only measures and returns the height;
/// otherwise it draws and returns the next Y. Rows are 24 px high, or 48 px when the node's
/// grandparent is null.
/// </summary>
protected int h_drawFriendNameWithRank(ThreeNode node, Point?pos)
{
	int drawH = 24;
	if(node.parent.parent == null)
		drawH = 48;
	if (pos != null) 
	{
		Point p = (Point)pos;
		Node_Menu.smart_window.fontColor = Node_Menu.smart_window.normal_color;
		// Enabled rows use full alpha (255) and disabled rows half alpha (128) on the normal
		// color.
		Node_Menu.smart_window.fontColor = node.enabled == true ? Ext_Xna.preMultiplied(Node_Menu.smart_window.fontColor, 255) : Ext_Xna.preMultiplied(Node_Menu.smart_window.fontColor, 128);
		// The name starts 26 px in, which leaves room for the rank icon that draw_rank places at
		// p.X.
		Node_Menu.smart_window.draw_text_now(p.X + 2 + 24, p.Y + drawH / 2 - 12, 185, 24, node.name);
        int rank_data = 0;
		if (!friend_rank.TryGetValue(node.name, out rank_data))
		{
			// SingleOrDefault throws if two connections share the same name. A stored rank of 0 is
			// shown as 1.
			FriendConnection f = SocialUtilities.friendsList.Where(x => x.name == node.name).SingleOrDefault();
			rank_data = f.rank != 0 ? f.rank : 1;
		}

		Node_Menu.smart_window.draw_rank(p.X, p.Y, rank_data);

		return p.Y + drawH;
	}
	return drawH;
}

	/// <summary>
	/// p.parent.value is the friend name of the entry node. The method sets the challenge flag and
	/// opponent name before calling command_301, then moves the menu cursor back to the base node.
	/// </summary>
	void challengeFriend(ThreeNode p)
	{
		if(!SocialUtilities.connesso())
			return;
		Globals.Log.log("IS CHALLENGE TRUE da newmenu.challengeFriend");
		
		Game_Troop.is_challenge = true;
		SocialUtilities.opponentName = p.parent.value as string;
		Globals.game_map.interpreter.command_301(new object[]{0,
			SocialUtilities.opponentName
			,false,
			true});
		scene.current_node = scene.base_node;
	}

	/// <summary>
	/// Register and link are offered only to guests; password recovery only needs the cached online
	/// state.
	/// </summary>
	void on_populate_ActiveAccountSubTree(ThreeNode t)
{
	bool is_guest = string.IsNullOrEmpty(RPG.Preferences.username);
	Node_Menu register = new Node_Menu(Vocab.soc_register,(p,pp)=>{RegisterAccount(p);});
	register.enabled = is_guest;
	register.selectable = is_guest;
	t.add_child(register);
	Node_Menu link = new Node_Menu(Vocab.soc_link_to_account,(p,pp)=>{RecoverAccount(p);});
	link.enabled = is_guest;
	link.selectable = is_guest;
	t.add_child(link);
	Node_Menu recover = new Node_Menu(Vocab.soc_recover_password,(p,pp)=>{RecoverPass(p);});
	recover.enabled = JalraDex.WebServices.isOnline_cached;
	recover.selectable = JalraDex.WebServices.isOnline_cached;
	t.add_child(recover);
}

/// <summary>
/// Moves the builder cursor up one level. Each addNodeToCurrentAndBegin needs one matching climb,
/// or later nodes land at the wrong depth.
/// </summary>
protected void setCurrentNodeToParent(){
	current_node = current_node.parent;
}
/// <summary>
/// Relies on add_child putting the new node last, so the node just added becomes the cursor.
/// </summary>
protected void setLastChildToCurrent(){
	current_node = current_node.children[current_node.children.Count - 1];
}
/// <summary>
/// The three variants differ only in how they move the cursor: addNodeToCurrent keeps it, AndBegin
/// moves into the new node, and AndFinish moves to the parent after adding.
/// </summary>
protected void addNodeToCurrentAndBegin(object threeNodeName,Scene_NewInterface.DrawHandler draw)
	{
		addNodeToCurrentAndBegin(threeNodeName,draw,null);
	}
	protected void addNodeToCurrentAndBegin(object threeNodeName,Scene_NewInterface.DrawHandler draw,Scene_NewInterface.ActionHandler action)
	{
		addNodeToCurrentAndBegin(new ThreeNode(threeNodeName,draw,action));
	}
	protected void addNodeToCurrentAndBegin(ThreeNode threeNode)
	{
		current_node.add_child(threeNode);
		last_node_created = threeNode;
		setLastChildToCurrent();
	}
	protected void addNodeToCurrent(object threeNodeName,Scene_NewInterface.DrawHandler draw)
	{
		addNodeToCurrent(threeNodeName,draw,null);
	}
	protected void addNodeToCurrent(object threeNodeName,Scene_NewInterface.DrawHandler draw,Scene_NewInterface.ActionHandler action)
	{
		addNodeToCurrent(new ThreeNode(threeNodeName,draw,action));
	}
	protected void addNodeToCurrent(ThreeNode threeNode)
	{
		current_node.add_child(threeNode);
		last_node_created = threeNode;
	}
	protected void addNodeToCurrentAndFinish(object threeNodeName,Scene_NewInterface.DrawHandler draw)
	{
		addNodeToCurrentAndFinish(threeNodeName,draw,null);
	}
	protected void addNodeToCurrentAndFinish(object threeNodeName,Scene_NewInterface.DrawHandler draw,Scene_NewInterface.ActionHandler action)
	{
		addNodeToCurrentAndFinish(new ThreeNode(threeNodeName,draw,action));
	}
	protected void addNodeToCurrentAndFinish(ThreeNode threeNode)
	{
		current_node.add_child(threeNode);
		last_node_created = threeNode;
		setCurrentNodeToParent();
	}
/// <summary>
/// Saves the feedback node for async refreshes. It then adds a write action, a sort submenu with
/// three options, one two-line entry per loaded feedback (holding the full text and a like action),
/// and a next-page action.
/// </summary>
void on_populate_feedbacks(ThreeNode t)
{
	feedbackNode = t;
	
	Node_Menu Feedback_Scrivi = new Node_Menu(ProjectOne.Vocab.crea_feedback,InsertFeedbackText);
	Feedback_Scrivi.padding = 1;
	Feedback_Scrivi.selectable = Feedback_Scrivi.enabled = JalraDex.WebServices.isOnline_cached;
	t.add_child(Feedback_Scrivi);
		
	Node_Menu sort_menu = new Node_Menu(Vocab.feedbackArray[0]);
	sort_menu.selectable = sort_menu.enabled = JalraDex.WebServices.isOnline_cached;
	t.add_child(sort_menu);

	// Sort options hang under sort_menu. download_feedbackList receives the option's index as
	// the sort mode.
	t = sort_menu;
	Node_Menu sort_by_date = new Node_Menu(Vocab.feedbackArray[1],download_feedbackList);
	sort_by_date.selectable = sort_by_date.enabled = JalraDex.WebServices.isOnline_cached;
	t.add_child(sort_by_date);

	Node_Menu sort_by_user = new Node_Menu(Vocab.feedbackArray[2],download_feedbackList);
	sort_by_user.selectable = sort_by_user.enabled = JalraDex.WebServices.isOnline_cached;
	t.add_child(sort_by_user);

	Node_Menu sort_by_like = new Node_Menu(Vocab.feedbackArray[3],download_feedbackList);
	sort_by_like.selectable = sort_by_like.enabled = JalraDex.WebServices.isOnline_cached;
	t.add_child(sort_by_like);
	t = t.parent;

	// Each entry node has two children: a non-selectable full-text node and the like action, which
	// finds the Feedback through p.parent.value.
	foreach(Feedback f in SocialUtilities.feedbackList){
		ThreeNode new_feed0 = new ThreeNode(f,h_drawFeed2Lines,null);
		t.add_child(new_feed0);
		t = new_feed0;

		ThreeNode new_feed = new ThreeNode(f,h_drawFeedComplete,null);
		new_feed.selectable = false;
		t.add_child(new_feed);

		Node_Menu like = new Node_Menu(Vocab.likeit,feedbackLike);
		// The like action is disabled once this client has liked the feedback.
		like.selectable = JalraDex.WebServices.isOnline_cached && f.liked == false;
		like.enabled = JalraDex.WebServices.isOnline_cached && f.liked == false;
		t.add_child(like);
		t = t.parent;
	}
	Node_Menu feed_pag_next = new Node_Menu(Vocab.feedbackArray[4],download_feedbackPageList);
	feed_pag_next.padding = 1;
	// The next-page action is enabled only when the current list is not empty.
	feed_pag_next.selectable = feed_pag_next.enabled = JalraDex.WebServices.isOnline_cached && SocialUtilities.feedbackList.Count > 0;
	t.add_child(feed_pag_next);
}
/// <summary>
/// Saves the friends node for async refreshes and puts a refresh action above the tree that
/// generateFriendSubTree builds.
/// </summary>
void on_populate_friendlist(ThreeNode t)
{
	bool is_guest = string.IsNullOrEmpty(RPG.Preferences.username);
	amiciNode = t;
	Node_Menu lista_amici = new Node_Menu(Vocab.soc_refresh,friendListUpdate);
	lista_amici.selectable = lista_amici.enabled = JalraDex.WebServices.isOnline_cached && is_guest==false;
	t.add_child(lista_amici);
	generateFriendSubTree(t);
}

/// <summary>
/// Measures at 48 px. When drawing, it wraps the text to the window width minus 54 and caches the
/// lines in TextCache.feedbacks keyed by the Feedback. Only the first one or two lines are drawn,
/// next to a like count that adds 1 when liked locally; for example, like_num 5 plus a local like
/// shows 6.
/// </summary>
protected int h_drawFeed2Lines(ThreeNode node,Point?pos)
{
	int drawH = 48;
	if(pos == null)
		return drawH;
	
	Point p = (Point)pos;
	Feedback fb = (Feedback)node.value;
	List<string> lines = new List<string>(){fb.testo};
	if(TextCache.feedbacks.ContainsKey(fb)){
		lines = TextCache.feedbacks[fb];
	}else{
		lines = Game_Message.Fit_text_to_width(scene.smart_window.rectangle.Width-54,lines);
		TextCache.feedbacks.Add(fb,lines);
	}
	Node_Menu.smart_window.draw_text_now(p.X+0,p.Y+12,30,24,(fb.like_num+(fb.liked?1:0)).ToString());
	if(lines.Count >= 2){
		Node_Menu.smart_window.draw_text_now(p.X+30,p.Y,scene.smart_window.rectangle.Width-60,24,lines[0]);
		Node_Menu.smart_window.draw_text_now(p.X+30,p.Y+24,scene.smart_window.rectangle.Width-60,24,lines[1]);
	}else{
		Node_Menu.smart_window.draw_text_now(p.X+30,p.Y,scene.smart_window.rectangle.Width-60,24,lines[0]);
	}

	return p.Y + drawH;
} 

/// <summary>
/// Fixed height of 360 px. It reads the lines cached by h_drawFeed2Lines, indexing the cache
/// directly, so the two-line row must have been drawn first. For three lines, the text sits at +24,
/// +48 and +72, and the like count at +120 after one blank line.
/// </summary>
protected int h_drawFeedComplete(ThreeNode node,Point?pos)
{
	int drawH = 360;
	if(pos == null)
		return drawH;
	
	Point p = (Point)pos;
	Feedback fb = (Feedback)node.value;
	List<string> lines = TextCache.feedbacks[fb];
	int line_height = 24;
	for(int i=0; i < lines.Count; i++){
		Node_Menu.smart_window.draw_text_now(p.X+0,p.Y+line_height,scene.smart_window.rectangle.Width-34,24,lines[i]);
		line_height += 24;
	}
	line_height += 24;
	Node_Menu.smart_window.draw_text_now(p.X+0,p.Y+line_height,scene.smart_window.rectangle.Width-34,24,Vocab.likenum+(fb.like_num+(fb.liked?1:0)).ToString());
	return p.Y + drawH;
} 

/// <summary>
/// Builds a refresh action, a previous-page action when classifica_start is above 0, one row per
/// leaderboard entry, and a next-page action when the page is full (10 or more rows). If no
/// leaderboard is loaded, only the first actions appear.
/// </summary>
void on_populate_classifica(ThreeNode t)
{
	classificaNode = t;
	current_node = t;
	addNodeToCurrent(new Node_Menu(Vocab.soc_refresh,aggiorna_classifica));
	if(classifica_start > 0)
		addNodeToCurrent(new Node_Menu(Vocab.prevPage,classifica_pagina_precedente));
	if(SocialUtilities.classifica == null)
		return;
	foreach(Item_Classifica ic in SocialUtilities.classifica){
		// Rows are attached with t.add_child. Here t is also current_node, so they land in the
		// same place, but last_node_created is not updated.
		ThreeNode classifica_row = new ThreeNode(ic,h_drawItemClassifica,null);
		t.add_child(classifica_row);
	}
	if(SocialUtilities.classifica.Count >= classifica_item_per_page)
	{
		addNodeToCurrent(new Node_Menu(Vocab.nextPage,classifica_pagina_successiva));
	}
}

/// <summary>
/// Three columns: position in 32 px at X+0, display name in 137 px at X+36, points in 32 px at
/// X+173.
/// </summary>
int h_drawItemClassifica(ThreeNode node,Point?pos)
{
	int drawH = 24;
	if(pos == null)
		return drawH;
	
	Point p = (Point)pos;
	Item_Classifica ic = (Item_Classifica)node.value;
	Node_Menu.smart_window.draw_text_now(p.X+0,p.Y,32,24,ic.posizione.ToString(),0);
	Node_Menu.smart_window.draw_text_now(p.X+36,p.Y,137,24,ic.display_name.ToString(),1);
	Node_Menu.smart_window.draw_text_now(p.X+36+137,p.Y,32,24,ic.punti.ToString(),2);
	return p.Y + drawH;
} 

void classifica_pagina_successiva(ThreeNode node,int node_index)
{
	classifica_start += classifica_item_per_page;
	aggiorna_classifica(node,node_index);
}

void classifica_pagina_precedente(ThreeNode node,int node_index)
{
	// Clamped at zero; for example, an offset of 5 goes back to 0, not -5.
	classifica_start = Math.Max(0,classifica_start -classifica_item_per_page);
	aggiorna_classifica(node,node_index);
}

/// <summary>
/// Requests classifica_item_per_page rows starting at classifica_start, with on_classifica_received
/// as the callback.
/// </summary>
void aggiorna_classifica(ThreeNode node,int node_index){
	if(!SocialUtilities.connesso())
		return;
	SocialUtilities.request_classifica(classifica_start,classifica_item_per_page,on_classifica_received);
}

/// <summary>
/// A result starting with the WebException type name is treated as a failed request. Otherwise the
/// text is parsed into the leaderboard list and the leaderboard subtree is rebuilt.
/// </summary>
internal void on_classifica_received(string result)
{
	if(result.StartsWith("System.Net.WebException"))
	{
		SocialUtilities.ShowConnectionError(1);
		return;
	}
	SocialUtilities.classifica = Item_Classifica.GeneraClassifica(result);
	scene.repopulate(classificaNode);
	SocialUtilities.ShowMessage(Vocab.classificUpdateTerminated);
}


/// <summary>
/// Builds message &gt; create &gt; pattern &gt; three sentences. After the third Begin the cursor
/// is on pattern; the Finish after sentence3 climbs to create, the next call climbs to message,
/// "manage messages" goes under message, and the last call returns to the starting node.
/// </summary>
void AddSocialMessages(){
	addNodeToCurrentAndBegin(new Node_Menu(Vocab.soc_message));
	addNodeToCurrentAndBegin(new Node_Menu(Vocab.soc_message_create));
	addNodeToCurrentAndBegin(new Node_Menu(Vocab.soc_message_pattern));
	addNodeToCurrent(new Node_Menu(Vocab.soc_message_sentence1));
	addNodeToCurrent(new Node_Menu(Vocab.soc_message_sentence2));
	addNodeToCurrentAndFinish(new Node_Menu(Vocab.soc_message_sentence3));
	setCurrentNodeToParent();
	addNodeToCurrent(new Node_Menu(Vocab.soc_manage_messages));
	setCurrentNodeToParent();
}

/// <summary>
/// One branch per account number except the current one. An account exists when Options_{i}.rvdata
/// is present; for i=2 the file is "Options_2.rvdata". Missing accounts offer recover, create and,
/// once plus mode is unlocked, create-plus. Existing accounts offer login and delete.
/// </summary>
void on_populate_AccountSubTree(ThreeNode t)
{
	for(int i=0;i<AccountUtilities.MAXUSERS;i++){
		if(i != RPG.Preferences.account_number){
			string filename = string.Format("Options_{0}.rvdata",i);
			AccountUtilities.request_global_refresh = false;
			bool exists = false;
			RPG.AccountData ad = new RPG.AccountData(i);

			if(RPG.FileTools.Saves.FileExists(filename)){
				try
				{
					using(BinaryReader sr = RPG.FileTools.Saves.OpenStreamBinaryRead(filename))
					{
						ad = AccountUtilities.readPreferences(sr);
						exists = true;
					}
				}catch(EndOfStreamException)
				{
					exists = true;
				}
			}
			ad.file_exists = exists;

			ThreeNode account_branch = new Node_Menu(ad);
			t.add_child(account_branch);
			t = account_branch;
			if(!exists){
				Node_Menu recupera_account = new Node_Menu(Vocab.account_recover,(p,pp) =>
				{
					RecoverAccount(p);
				});
				recupera_account.selectable = recupera_account.enabled = JalraDex.WebServices.isOnline_cached;
				t.add_child(recupera_account);
				t = recupera_account.parent;//account number

				Node_Menu crea_account = new Node_Menu(Vocab.account_create,(p,pp) =>{
					CreateAccount(p);
				});
				t.add_child(crea_account);
				if(ProjectOne.Globals.game_switches.is_plus_mode_unlocked){
					Node_Menu crea_account_plus = new Node_Menu(Vocab.soc_account_create_plus,(p,pp) =>{
						CreateAccountPlus(p);
					});
					t.add_child(crea_account_plus);
				}
				t = crea_account.parent.parent;//account number
			}
			
			if(exists){
				Node_Menu cambia_account = new Node_Menu(Vocab.account_login,(p,pp) =>
				{
					ChangeAccount(p);
				});
				t.add_child(cambia_account);
				Node_Menu elimina_account = new Node_Menu(Vocab.account_delete,(p,pp) =>
				{
					DeleteAccount(p);
				});
				t.add_child(elimina_account);
				t = elimina_account.parent.parent;//account number
			}
		}
	}
}

/// <summary>
/// Choosing a sort restarts at page 0: it stores the mode (the option's index), clears the loaded
/// list and requests the first page.
/// </summary>
void download_feedbackList(ThreeNode caller,int index)
{
	if(!SocialUtilities.connesso())
		return;
	nextPageIndex = 0;
	SocialUtilities.ShowOperationInProgress();
	current_sorting_mode = index;
	SocialUtilities.feedbackList.Clear();
	ProcFactory.FeedBack_List_Proc(
		index,
		nextPageIndex,
		on_requestFeedback_list_completed).run();
}
/// <summary>
/// Requests the next page with the stored sort mode. It does not clear the list.
/// </summary>
void download_feedbackPageList(ThreeNode caller,int index)
{
	if(!SocialUtilities.connesso())
		return;
	SocialUtilities.ShowOperationInProgress();
	nextPageIndex++;
	ProcFactory.FeedBack_List_Proc(
		current_sorting_mode,
		nextPageIndex,
		on_requestFeedback_list_completed).run();
}


/// <summary>
/// A "scheduler" key marks a run not started from the menu; then no progress message is closed and
/// the cursor is not moved. Otherwise, when the cursor was a child or grandchild of the feedback
/// node before repopulating, it is moved to feedbackNode.sub_menu_selected_node.
/// </summary>
internal void on_requestFeedback_list_completed(bool success,ProcedureData data)
{
	if(!data.ContainsKey("scheduler")){
		SocialUtilities.TerminateMessage();
	}
	if(success == false)
	{
		SocialUtilities.ShowConnectionError(2);
		return;
	}

	Globals.Log.log("Feedback Update Success");
	ThreeNode cursor = scene.current_node;
	scene.repopulate(feedbackNode);
	if(!data.ContainsKey("scheduler") && cursor != null && cursor.parent != null && cursor.parent.parent != null){
		if(cursor.parent.parent == feedbackNode || cursor.parent == feedbackNode){
			scene.current_node = feedbackNode.sub_menu_selected_node;
		}
	}
}

	/// <summary>
	/// p.parent.value is the Feedback of the entry. Setting liked before the request makes the draw
	/// handlers count the like at once, and the same list-completed callback handles the reply.
	/// </summary>
	void feedbackLike(ThreeNode p,int index)
	{
		Feedback fb = (Feedback)p.parent.value;
		fb.liked = true;
		ProcFactory.Feedback_Like_Proc(
			fb.id,
			2492,
			on_requestFeedback_list_completed).run();
	}
	/// <summary>
	/// Refreshes the network data and then calls the parameterless on_friendlist_completed.
	/// </summary>
	void friendListUpdate(ThreeNode caller,int index)
	{
		if(!SocialUtilities.connesso())
			return;
		SocialUtilities.ShowOperationInProgress();
		Globals.net_publicData.refresh_net_data(on_friendlist_completed);
	}

	/// <summary>
	/// Counts as a refresh started by the user, so the progress message is closed before the
	/// friends subtree is rebuilt.
	/// </summary>
	internal void on_friendlist_completed()
	{
		on_friendlist_completed(false);
	}
	internal void on_friendlist_completed(bool fromScheduler)
	{
		if(fromScheduler == false){
			SocialUtilities.TerminateMessage();
		}
		scene.repopulate(amiciNode);
	}

	/// <summary>
	/// Callback for finished procedures. It clears waitingWeb and, on success, shows a message and
	/// rebuilds the friends subtree.
	/// </summary>
	internal void on_friendlist_completed(bool success,ProcedureData data)
{
	SocialUtilities.waitingWeb = false;
	if(success)
	{
		SocialUtilities.ShowMessage(Vocab.networkSuccess);
		Globals.Log.log("Operazione effettuata con Successo");
		scene.repopulate(amiciNode);
	}else{
		SocialUtilities.ShowConnectionError(3);
	}
}

/// <summary>
/// After a request is sent, the full friend list is downloaded again so the new request appears
/// under the sent requests.
/// </summary>
void on_friendRequestSent(bool success,ProcedureData data)
{
	SocialUtilities.waitingWeb = false;
	if(success){
		ProcFactory.Friends_Total_List_Proc(on_friendlist_completed).run();
	}else{
		Globals.Log.error("Friend request send error");
		SocialUtilities.ShowMessage(Vocab.failRequest);
	}
}

/// <summary>
/// Shared by accept, refuse, refuse-and-ban, remove and cancel. On success it shows progress again
/// while the full friend list reloads.
/// </summary>
void on_friendAction_completed(bool success,ProcedureData data)
{
	SocialUtilities.waitingWeb = false;
	if(success)
	{
		SocialUtilities.ShowOperationInProgress();
		ProcFactory.Friends_Total_List_Proc(on_friendlist_completed).run();
	}else{
		SocialUtilities.ShowMessage(Vocab.networkFail);
		Globals.Log.error("Friend request cancel error");
	}
}

void InsertFeedbackText(ThreeNode caller,int index)
	{
		// waitingWeb stays set until on_request_feedback_completed clears it.
		SocialUtilities.waitingWeb = true;
		ProcFactory.Feedback_new_Proc(
			on_request_feedback_completed).run();
	}

	void on_request_feedback_completed(bool success,ProcedureData data)
	{
		SocialUtilities.waitingWeb = false;
		if(success){
			Globals.Log.log("Feedback Inviato");
			// After posting, the list reloads from page 0 with the current sort mode.
			nextPageIndex = 0;
			ProcFactory.FeedBack_List_Proc(
				current_sorting_mode,
				0,
				on_requestFeedback_list_completed).run();
		}else{
			SocialUtilities.ShowMessage(Vocab.feedbackFail);
			Globals.Log.error("Invio Feedback Fallito");
		}
	}

	void InsertNameForRequest()
	{
		if(!SocialUtilities.connesso())
			return;
		SocialUtilities.waitingWeb = true;
		ProcFactory.Friends_Send_Request_Proc(
			on_friendRequestSent).run();
	}

	/// <summary>
	/// Method-group conversion picks the (bool, ProcedureData) overload of on_friendlist_completed
	/// to match the procedure callback type.
	/// </summary>
	void UnlockUser(ThreeNode p){
		if(!SocialUtilities.connesso())
			return;
		SocialUtilities.ShowOperationInProgress();
		SocialUtilities.waitingWeb = true;
		ProcFactory.Friends_UnlockUser_Proc(
			on_friendlist_completed
			).run();
	}

	/// <summary>
	/// Like the other friend actions, it reads the name from the entry node (p.parent) and reports
	/// through on_friendAction_completed.
	/// </summary>
	void removeOutReq(ThreeNode p){
		if(!SocialUtilities.connesso())
			return;
		SocialUtilities.ShowOperationInProgress();
		SocialUtilities.waitingWeb = true;
		ProcFactory.Friends_DeleteRequest_Proc(
			p.parent.value.ToString(),
			on_friendAction_completed
			).run();
	}
	void removeFriend(ThreeNode p){
		if(!SocialUtilities.connesso())
			return;
		SocialUtilities.ShowOperationInProgress();
		SocialUtilities.waitingWeb = true;
		ProcFactory.Friends_Remove_Proc(
			p.parent.value.ToString(),
			on_friendAction_completed).run();

	}
	void sendMessageFriend(ThreeNode p){
		if(!SocialUtilities.connesso())
			return;
		SocialUtilities.ShowOperationInProgress();
		SocialUtilities.waitingWeb = true;
		ProcFactory.sendMessageFriend(
			p.parent.value.ToString(),
			on_sendMessageFriend_completed).run();

	}
	void on_sendMessageFriend_completed(bool success,ProcedureData data)
	{
		SocialUtilities.waitingWeb = false;
		if(success){
			SocialUtilities.ShowMessage(Vocab.networkSuccess);
		}else{
			SocialUtilities.ShowMessage(Vocab.networkFail);
			Globals.Log.error("Friend request cancel error");
		}
		return;
	}
void refuseAndLockInReq(ThreeNode p)
	{
		if(!SocialUtilities.connesso())
			return;
		SocialUtilities.ShowOperationInProgress();
		SocialUtilities.waitingWeb = true;
	
		ProcFactory.User_refuseAndLockInReq_Proc(p.parent.value.ToString(),on_friendAction_completed).run();
	}
	
	void refuseInReq(ThreeNode p)
	{
		if(!SocialUtilities.connesso())
			return;
		SocialUtilities.ShowOperationInProgress();
		SocialUtilities.waitingWeb = true;
	
		ProcFactory.Friends_declina_Proc(p.parent.value.ToString(),on_friendAction_completed).run();
	}

	void acceptInReq(ThreeNode p){
		if(!SocialUtilities.connesso())
			return;
		SocialUtilities.ShowOperationInProgress();
		SocialUtilities.waitingWeb = true;
		ProcFactory.Friends_Accetta_Proc(p.parent.value.ToString(),on_friendAction_completed).run();
	}
	/// <summary>
	/// Shows a two-line notice, then queues a confirmation with Cancel (0) and Delete (1). Only
	/// choice 1 deletes the account, rebuilds the accounts menu (p.parent.parent) and puts the
	/// cursor and index on that menu's selected node.
	/// </summary>
	void DeleteAccount(ThreeNode p)
	{
		int account_slot = (p.parent.value as RPG.AccountData).account_number;
		SocialUtilities.ShowMessage(new List<string>(){Vocab.deleteConfirm[0],Vocab.deleteConfirm[1]},1,SocialUtilities.CloseMode.UserClose);
		SocialUtilities.EnqueueMessage(new List<string>(){Vocab.deleteConfirm[2]},0,SocialUtilities.CloseMode.UserClose,new string[2]{Vocab.ShopCancel,Vocab.account_delete},
			(choice)=>{
				if(choice == 1)
				{
					SocialUtilities.clearAccountNetData();
					AccountUtilities.delete_account(account_slot);
					AccountUtilities.request_global_refresh = true;
					scene.repopulate(p.parent.parent);
					current_node = p.parent.parent.sub_menu_selected_node;
					scene.index = current_node.index_on_parent();
				}				
			}
			);
	}
	/// <summary>
	/// Saves, pauses the offline scheduler and starts the switch. The friend list and account net
	/// data are cleared right away, without waiting for the result in changeAccountComplete.
	/// </summary>
	void ChangeAccount(ThreeNode p)
	{
		LoadSaveUtilities.save_temp();
		SocialUtilities.ShowOperationInProgress();
		Globals.offlineScheduler.Pause();
		ProcFactory.User_ChangeAccount_Proc(
			(p.parent.value as RPG.AccountData).account_number,changeAccountComplete).run();
		SocialUtilities.friendsList.Clear();
		SocialUtilities.clearAccountNetData();
		AccountUtilities.request_global_refresh = true;

	}
	/// <summary>
	/// AccountCreated runs whether or not creation succeeded.
	/// </summary>
	void CreateAccount(ThreeNode p)
	{
		LoadSaveUtilities.save_temp();
		Globals.offlineScheduler.Pause();
		ProcFactory.User_Create_Proc(
			(p.parent.value as RPG.AccountData).account_number,AccountCreated).run();
		AccountUtilities.request_global_refresh = true;
	}
	void AccountCreated(bool success,ProcedureData data)
	{
		SocialUtilities.clearAccountNetData();
		LoadSaveUtilities.onSlotChanged(false);
	}
	/// <summary>
	/// Saves a fresh PlusMode_Data before the create procedure runs. No completion callback is
	/// passed.
	/// </summary>
	void CreateAccountPlus(ThreeNode p)
	{
		LoadSaveUtilities.save_temp();
		ProcFactory.PlusMode_Data d = new ProcFactory.PlusMode_Data();
		d.Save();
		ProcFactory.User_Create_NGP_Proc(d,(p.parent.value as RPG.AccountData).account_number,null).run();
		AccountUtilities.request_global_refresh = true;
	}
	/// <summary>
	/// Guests get the reset page in the browser, built from the current endpoint. Registered users
	/// run the reset procedure with their stored username.
	/// </summary>
	void RecoverPass(ThreeNode p)
	{
		if(!SocialUtilities.connesso()){return;}
		
		if(string.IsNullOrEmpty(RPG.Preferences.username)){
			ApplicationUtilities.open_http(string.Format("http://{0}/reset_pass.php",RPG.Constants.current_endpoint));
		}else{
			SocialUtilities.ShowOperationInProgress();
			Procedure pr = ProcFactory.User_passReset_Proc(
				reset_pass_completed);
			pr.input_data["username"] = RPG.Preferences.username;
			pr.run();
		}
	}

	void ChangePass(ThreeNode p){
		Procedure pr = ProcFactory.User_passChange_Proc(
			change_pass_completed);
		// The node is carried in input_data so change_pass_completed can rebuild its parent.
		pr.input_data["node"] = p;
		pr.run();
	}

	/// <summary>
	/// Called from account branches, whose value is an AccountData, and from the link action under
	/// the active account. A branch targets its own account number and records the original one for
	/// a rollback; a link targets the current account and asks for a forced download. isPlaying
	/// stays false until recoverAccountComplete sets it back.
	/// </summary>
	void RecoverAccount(ThreeNode p)
	{
		if(!SocialUtilities.connesso()){return;}
		
		
		Globals.offlineScheduler.Pause();
		
		LoadSaveUtilities.save_temp();
		
		RPG.Preferences.instance.account.isPlaying = false;
		Procedure pr = ProcFactory.User_RecoverAccount_Proc(
			recoverAccountComplete,account_names);
		Node_Menu.scene.procs.Add(pr);
		int recoverAccount = -1;
		if(p.parent.value is RPG.AccountData){
			recoverAccount = (p.parent.value as RPG.AccountData).account_number;
			pr.input_data["original_account_number"] = RPG.Preferences.account_number;
		}else{
			recoverAccount = RPG.Preferences.account_number;
			pr.input_data["request_forced_download"] = true;
		}
		pr.input_data["account_number"] = recoverAccount;
		pr.run();
		AccountUtilities.request_global_refresh = true;
	}
	void RegisterAccount(ThreeNode p)
	{	
		if(!SocialUtilities.connesso()){return;}
		
		LoadSaveUtilities.save_temp();
		Procedure pr;
		// respect_tilesafe selects the registration that runs without a browser, which is given
		// the names from defineAccountNameLocked.
		if(RPG.Constants.respect_tilesafe)
		{
			pr = ProcFactory.User_RegisterAccount_Proc_NoBrowser(
				0,
				defineAccountNameLocked(p),
				register_terminated_NoBrowser);
		}else{
			pr = ProcFactory.User_RegisterAccount_Proc(
				0,
				register_terminated);
		}
		pr.input_data["node"] = p;
		pr.run();
	}

	/// <summary>
	/// Uses the root's children in the order on_populate_social adds them: index 2 is the
	/// game-slots menu and index 3 the change-account menu. The link action collects the slot node
	/// values; any other caller collects the account branch values plus the current username. The
	/// lists are empty if those menus have not been populated.
	/// </summary>
	List<string> defineAccountNameLocked(ThreeNode p)
	{
		List<string> names = new List<string>();
		if(p.value.ToString() == Vocab.soc_link_to_account)
		{
			foreach(ThreeNode n in p.parent.parent.children[2].children)
			{
				names.Add(n.value.ToString());
			}
		}else{
			foreach(ThreeNode n in p.parent.parent.children[3].children)
			{
				names.Add(n.value.ToString());
			}
			names.Add(RPG.Preferences.username);
		}
		return names;
	}

	void reset_pass_completed(bool success,ProcedureData data)
	{
		if(success == false)
			{
				SocialUtilities.ShowConnectionError(7);
				return;
			} 
		SocialUtilities.waitingWeb = false;
		Globals.Log.log(Vocab.mailSent);
		SocialUtilities.ShowMessage(Vocab.mailSent);
	}

	void change_pass_completed(bool result,ProcedureData data)
	{
			if(result == false)
			{
				SocialUtilities.ShowConnectionError(8);
				return;
			}
			SocialUtilities.waitingWeb = false;
			AccountUtilities.request_global_refresh = true;
			scene.repopulate(((ThreeNode)data["node"]).parent);
			SocialUtilities.ShowMessage(Vocab.newPassOk);
	}

	/// <summary>
	/// p is under the active-account menu, so parent.parent is the social root, rebuilt to show the
	/// new name. Preferences are saved and the rank starts at 1.
	/// </summary>
	void register_terminated(bool success,ProcedureData data)
		{
			if(success == false)
			{
				SocialUtilities.ShowConnectionError(9);
				return;
			}
			scene.repopulate(((ThreeNode)data["node"]).parent.parent);
			RPG.Preferences.Save();
			AccountUtilities.request_global_refresh = true;
			SocialUtilities.Rank = 1;
			SocialUtilities.EnqueueMessage(Vocab.registrationSuccess);
		}

		void register_terminated_NoBrowser(bool success,ProcedureData data)
		{
			// The error text shown comes from data["error"] first, then data["result"], and a
			// generic connection error is the last resort.
			if(success == false)
			{
				if(data.ContainsKey("error")){
					SocialUtilities.ShowErrorMessage(data["error"].ToString());
					return;
				}
				if(data.ContainsKey("result")){
					SocialUtilities.ShowErrorMessage(data["result"].ToString());
					return;
				}
				SocialUtilities.ShowConnectionError(0);
				
				return;
			}
			scene.repopulate(((ThreeNode)data["node"]).parent.parent);
			RPG.Preferences.Save();
			AccountUtilities.request_global_refresh = true;
			SocialUtilities.Rank = 1;
			SocialUtilities.ShowMessage(Vocab.registrationSuccess);
		}

		void changeAccountComplete(bool success,ProcedureData data)
		{
			if(success)
			{
				LoadSaveUtilities.onSlotChanged(false);
			}else{
				SocialUtilities.TerminateMessage();
				SocialUtilities.ShowConnectionError(10);
			}
		}

		/// <summary>
		/// Runs after a failed recovery has switched back to the original account. It rebuilds the
		/// web blob from the restored preferences, logs the server reply from the failed attempt
		/// and resumes play.
		/// </summary>
		void restoreAccountComplete(bool success,ProcedureData data)
		{
			JalraDex.WebServices.setup_blob(
				RPG.Preferences.username,
				RPG.Preferences.displayname,
				RPG.Preferences.instance.account.slot_id
				);
			Globals.Log.log((string)data["original_result"]);
			RPG.Preferences.instance.account.isPlaying = true;
		}

		/// <summary>
		/// On success, switches slots, forcing a download when the link path set
		/// request_forced_download. A failure from an account branch deletes that account number,
		/// switches back to the original account and shows a duplicate-name or invalid-login error.
		/// Other failures choose a message from the result keys. Every path sets isPlaying back to
		/// true.
		/// </summary>
		void recoverAccountComplete(bool success,ProcedureData data)
		{
			if(success)
			{
				LoadSaveUtilities.onSlotChanged(data.ContainsKey("request_forced_download"));
			}else if (data.ContainsKey("original_account_number")){
				AccountUtilities.delete_account((int)data["account_number"]);
				Procedure pr = ProcFactory.User_ChangeAccount_Proc(
					(int)data["original_account_number"],
					restoreAccountComplete);
				Node_Menu.scene.procs.Add(pr);
				pr.input_data["original_result"] = data["result"];
				pr.run();
				SocialUtilities.friendsList.Clear();
				SocialUtilities.classifica.Clear();
				if(data.ContainsKey("nomeDuplicato"))
				{
					SocialUtilities.ShowErrorMessage(Vocab.duplicate);
				}else{
					SocialUtilities.ShowErrorMessage(Vocab.username_or_password_invalid_message);
				}
			}else{
				// Recognises an invalid-login reply from the server by the start of its result
				// text.
				if(data.ContainsKey("result") && data["result"].ToString().StartsWith("Error 401: Username or pass")){
					SocialUtilities.ShowMessage(Vocab.username_or_password_invalid_message);
				}else if(data.ContainsKey("nomeDuplicato"))
				{
					SocialUtilities.ShowErrorMessage(Vocab.duplicate);
				}else if(data.ContainsKey("nullString"))
				{
					SocialUtilities.ShowErrorMessage(Vocab.accountTextNull);
				}else{
					SocialUtilities.ShowConnectionError(401);
				}
			}
			RPG.Preferences.instance.account.isPlaying = true;
		}
}
