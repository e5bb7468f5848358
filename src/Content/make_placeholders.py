#!/usr/bin/env python3
# Writes the placeholder content next to this script: blank PNGs, silent WAVs/OGGs (OGG via ffmpeg)
# and the placeholder compiled effect shaders/PostProcess.xnb. Run: python3 make_placeholders.py
import os, struct, subprocess, wave, zlib

HERE = os.path.dirname(os.path.abspath(__file__))

def names(prefix, items):
    return [prefix + i for i in items.split()]

def numbered(fmt, a, b):
    return [fmt % i for i in range(a, b + 1)]

OVERLAY = names("Menu/", "splash background backgroundtrial background3 backgroundTutorialDegradation"
                " backgroundTutorialReinforce backgroundTutorialUpgrading backgroundTutorialRelicPlanet"
                " backgroundTutorialAttack") \
    + names("menu/", "background4 levelselectBG levelFinish controllercontrols backgroundTutorialScreen") \
    + numbered("level/%02d", 1, 7)

PLAIN = [  # (names, width, height)
    (names("Menu/", "gradient Loading") + ["menu/paused"], 256, 64),
    (names("menu/", "button_up button_down button_rev_up button_rev_down button1 button3"), 200, 60),
    (names("menu/", "button_small button_small_down menu_btn_UP menu_btn_up menu_btn_down"), 140, 44),
    (names("Menu/", "round_btn_UP round_btn_Down button5 button5_down halfround_btn_UP halfround_btn_down"), 36, 36),
    (["menu/options_bg"], 300, 36),
    (names("menu/", "playerbox_active_noface playerbox_active_trial") + ["Menu/playerbox_active_outline"], 180, 140),
    (["menu/computerbox_top", "Menu/computerbox_active_outline"], 180, 60),
    (["menu/computerbox_bottom"], 180, 40),
    (names("Menu/", "defaultPlayerPortrait male1 male2 female1 female2"), 64, 64),
    (["menu/minimap"], 320, 180),
    (["HUD/reticule3"], 32, 32),
    (["hud/retic_base_with_blackoutline", "hud/retic_detail"], 48, 48),
    (["hud/selected"], 128, 128),
    (["HUD/lineOfPowerBackground"], 1110, 30),
    (["level/small1", "level/small2"], 64, 64),
    (["level/medium1", "level/medium2"], 96, 96),
    (names("level/", "large1 large2") + numbered("level/detail%d", 1, 12) + numbered("level/atmosphere%d", 1, 6), 128, 128),
    (names("level/", "icon_upgrade icon_lock icon_controlpoint"), 64, 64),
    (numbered("level/celestialBody%d", 1, 10), 16, 16),
    (["level/solarFlare"], 512, 512),
    (names("Particles/", "explosion explosion2 explosion3 explosion4 explosion5 explosion6 Crescent Crescent2"
                         " spark godRay ring dust trail2 trail3 x h"), 64, 64),
    (["Particles/line3", "particles/line2"], 8, 8),
] + [([f"Player/playerBase{n}", f"Player/player{n}", f"player/player{n}"], 8 + 4 * n, 8 + 4 * n) for n in range(1, 6)]

def path(name, ext):
    p = os.path.join(HERE, name + ext)
    os.makedirs(os.path.dirname(p), exist_ok=True)
    return p

def png(name, w, h, rgba):
    def chunk(tag, data):
        return struct.pack(">I", len(data)) + tag + data + struct.pack(">I", zlib.crc32(tag + data))
    raw = (b"\0" + bytes(rgba) * w) * h
    with open(path(name, ".png"), "wb") as f:
        f.write(b"\x89PNG\r\n\x1a\n" + chunk(b"IHDR", struct.pack(">IIBBBBB", w, h, 8, 6, 0, 0, 0))
                + chunk(b"IDAT", zlib.compress(raw, 9)) + chunk(b"IEND", b""))

def wav(name):
    with wave.open(path(name, ".wav"), "wb") as w:
        w.setnchannels(2); w.setsampwidth(2); w.setframerate(44100)
        w.writeframes(b"\0" * 4 * 4410)

def ogg(name):
    subprocess.run(["ffmpeg", "-v", "error", "-y", "-f", "lavfi", "-i", "anullsrc=r=44100:cl=stereo", "-t", "1",
                    "-c:a", "libvorbis", "-fflags", "+bitexact", "-flags:a", "+bitexact", path(name, ".ogg")],
                   check=True)

def s(text):  # .NET BinaryWriter string: 7-bit length prefix + UTF-8
    b = text.encode()
    return bytes([len(b)]) + b  # all strings here are shorter than 128 bytes

def effect_xnb(name):
    i32 = lambda v: struct.pack("<i", v)
    body = i32(0) + i32(0)  # no cbuffers, no shaders
    body += i32(1) + bytes([0, 3]) + s("fTimer") + s("") + i32(0) + bytes([1, 1]) + i32(0) + i32(0) \
        + struct.pack("<f", 0.0)  # one Scalar Single parameter fTimer = 0
    body += i32(1) + s("Placeholder") + i32(0) + i32(1) + s("P0") + i32(0) + i32(-1) + i32(-1) + bytes([0, 0, 0])
    body += b"MGFX"
    mgfx = b"MGFX" + bytes([10, 0]) + struct.pack("<I", zlib.crc32(body)) + body
    payload = bytes([1]) + s("Microsoft.Xna.Framework.Content.EffectReader, MonoGame.Framework") + i32(0) \
        + bytes([0, 1]) + i32(len(mgfx)) + mgfx
    with open(path(name, ".xnb"), "wb") as f:
        f.write(b"XNBd" + bytes([5, 0]) + i32(10 + len(payload)) + payload)

for n in OVERLAY:
    png(n, 1280, 720, (0, 0, 0, 0))
png("Menu/blank", 4, 4, (255, 255, 255, 255))
for group, w, h in PLAIN:
    for n in group:
        png(n, w, h, (255, 255, 255, 128))
for n in ["Sound/menu_select", "sound/planetChange", "sound/solarwarning"]:
    wav(n)
for n in ["Sound/Music/menu", "Sound/Music/game"]:
    ogg(n)
effect_xnb("shaders/PostProcess")
