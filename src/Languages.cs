/*
 * Holds the game's fixed lookup data as static tables: user-facing text in two languages and one
 * record row per map. The component has no instance state and its only method is empty. Other code
 * therefore reads the two static fields directly, casting each element out of its object array
 * before indexing it.
 */
using Boo.Lang;
using System;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityScript.Lang;

/// <summary>
/// Both fields are static, so every instance of the component shares them and code can read them
/// without one; nothing in the class changes them after initialization.
/// </summary>
[Serializable]
public class Languages : MonoBehaviour
{
    /// <summary>
    /// Element 0 names the languages, and elements 1 and 2 are their text tables in that order, so
    /// language i reads element i + 1. Each table has six groups matched position for position:
    /// main menu (41 entries), in-game and pause (12), options (46), server chat (14), an off/on
    /// pair where index 0 is off and 1 is on, and one credits string that is identical in both
    /// tables. Lookups go by index, so new text must go at the same position in both tables.
    /// Example: English "Back" in options is ((string[][]) LocalizedStrings[2])[2][0].
    /// </summary>
    [NonSerialized]
    public static object[] LocalizedStrings = new object[] { new string[] { "Français", "English" }, new string[][] { new string[] { 
        "Menu Principal", "Solo", "Multijoueur", "Options", "Extras", "Quitter", "Retour", "Niveau", "Mode de jeu", "Jouer", 
        "Créer une salle", "Liste de serveurs", "Connexion manuelle", "Option Joueur", "Rafraîchir", "Adresse Ip", "Port", "Mot de passe", "Connexion", "Pseudo", 
        "Créer", "Démarrer la partie", "Meilleur temps", "Classement", "Temps développeur", "Court", "Moyenne", "Longue", "Facile", "Difficile", 
        "Très Difficile", "Gagnant", "Difficulté", "Longueur", "Langue", "Connexion en cours..", "Erreur", "Déconnecté du serveur", "Continuer en Solo", "Statistiques", 
        "Credits"
     }, new string[] { 
        "Temps | Mort(s) : ", "Temps Local", "Saut(s)", "Vitesse | Min : ", "Min", "Pause", "Continuer", "Recommencer", "Options", "Quitter", 
        "Options Serveur", "Changer les paramètres de jeu"
     }, new string[] { 
        "Retour", "Vidéo", "Audio", "Jeu", "Contrôles", "Activé", "Désactivé", "Résolution", "Anti-Aliasing", "Effets Visuels", 
        "VSync", "x2", "x4", "x8", "Double Tampon", "Triple Tampon", "Plein Écran", "Automatique", "Motion Blur", "Volume", 
        "Musiques", "Champ de vision", "Sensibilité X", "Sensibilité Y", "Égaliser", "Modifier les touches", "Avancer", "Reculer", "Gauche", "Droite", 
        "Sprint", "Sauter", "Reset", "Pause", "Chat", "FPS", "En attente d'une touche", "Touche déjà attribué!", "Tilt Shift", "Particules", 
        "Crease", "Post-Antialiasing", "Bloom", "Annuler", "Réticule", "Saut avec la molette"
     }, new string[] { 
        "[Serveur] ", "[Serveur] Bienvenue dans SinaRun!", "Joueurs en ligne : ", "Un vote est en cours pour changer la map pour : ", "Un vote est en cours pour exclure : ", "a voté", "Oui", "Non", "La map sera changé dans quelques secondes..", "sera exclu dans quelques secondes..", 
        "a fini la map en", "Déconnexion", " a rejoint la partie.", "Un joueur s'est déconnecté"
     }, new string[] { "Désactivé", "Activé" }, new string[] { 
        "SINARUN 2\nJeu par Britetor\nMusique par Studio Exemple\n______________________________\nBETA TESTEURS\nFalcon, Orbit, Pebble, Quartz, Maple,\nCobalt, Juniper, Nimbus7, Tundra,\nWillow, Saffron, Harbor et Comet. Merci à tous!\nFeedback additionnel par /r/gamedev\n______________________________\nDONATEURS\nComet, Maple, Pebble, Saffron (2X),\nWillow, Falcon et Orbit. Merci à tous!\n______________________________\nMENTION SPÉCIALE & REMERCIEMENTS\nMerci à Harbor pour la porte de fin de niveau!\n Merci à Jean Exemple pour l'inspiration du Map Design \n\nMerci à Falcon et Orbit de passer la vie au jour\nle jour avec moi en espérant que chaque jour soit\nmeilleur que le précédent. Merci!"
     } }, new string[][] { new string[] { 
        "Main Menu", "Solo", "Multiplayer", "Options", "Extras", "Exit", "Back", "Level", "Game Mode", "Start", 
        "Host a Lobby", "Server List", "Manual Connection", "Player Options", "Refresh", "IP Adress", "Port", "Password", "Connect", "Nickname", 
        "Host", "Start the game", "Best Time", "Leaderboards", "Dev Time", "Short", "Normal", "Long", "Easy", "Hard", 
        "Very Hard", "Winner", "Difficulty", "Length", "Language", "Connecting..", "Error", "Disconnected from Server", "Continue in Singleplayer", "Stats", 
        "Credits"
     }, new string[] { 
        "Time | Death(s) : ", "Local Time", "Jump(s)", "Speed | Min : ", "Min", "Pause", "Continue", "Restart", "Options", "Exit", 
        "Server Options", "Change Server Settings"
     }, new string[] { 
        "Back", "Video", "Audio", "Game", "Controls", "On", "Off", "Resolution", "Anti-Aliasing", "Visuals Effect", 
        "VSync", "x2", "x4", "x8", "Double Buffer", "Triple Buffer", "Full-Screen", "Automatic", "Motion Blur", "Volume", 
        "Music", "Field of View", "X Sens", "Y Sens", "Equalize", "Controls", "Forward", "Backward", "Left", "Right", 
        "Sprint", "Jump", "Reset", "Pause", "Chat", "FPS", "Waiting for Input", "Key already in use", "Tilt Shift", "Particles", 
        "Crease", "Post-Antialiasing", "Bloom", "Cancel", "Crosshair", "Jump with scrollwheel"
     }, new string[] { 
        "[Server] ", "[Server] Welcome to SinaRun!", "Players online : ", "Server want to change the map for : ", "Server want to exclude : ", "voted", "Yes", "No", "Map will be change ASAP!", "will be kicked ASAP", 
        "finished in", "Disconnect", " has joined the game.", "Someone disconnected from the game"
     }, new string[] { "Off", "On" }, new string[] { 
        "SINARUN 2\nJeu par Britetor\nMusique par Studio Exemple\n______________________________\nBETA TESTEURS\nFalcon, Orbit, Pebble, Quartz, Maple,\nCobalt, Juniper, Nimbus7, Tundra,\nWillow, Saffron, Harbor et Comet. Merci à tous!\nFeedback additionnel par /r/gamedev\n______________________________\nDONATEURS\nComet, Maple, Pebble, Saffron (2X),\nWillow, Falcon et Orbit. Merci à tous!\n______________________________\nMENTION SPÉCIALE & REMERCIEMENTS\nMerci à Harbor pour la porte de fin de niveau!\n Merci à Jean Exemple pour l'inspiration du Map Design \n\nMerci à Falcon et Orbit de passer la vie au jour\nle jour avec moi en espérant que chaque jour soit\nmeilleur que le précédent. Merci!"
     } } };

    /// <summary>
    /// Each of the four rows is a map name, a record time string in colon-separated two, two and
    /// three digit fields, and two ints, all boxed as object. Readers must cast by position, e.g.
    /// (string) row[0] or (int) row[2]. The names and times are not localized and read the same in
    /// every language.
    /// </summary>
    [NonSerialized]
    public static object[][] MapRecords = new object[][] { new object[] { "Unusual Downtown", "00:12:208", 28, 25 }, new object[] { "Blast Tendency", "00:11:662", 28, 25 }, new object[] { "Elevated Highground", "00:15:682", 28, 25 }, new object[] { "Wanderer Hideout", "00:12:934", 28, 25 } };

    /// <summary>
    /// Empty body, so calling it does nothing; being virtual, a subclass can override it without
    /// touching the data above.
    /// </summary>
    public virtual void Main()
    {
    }
}
