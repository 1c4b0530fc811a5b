#!/usr/bin/env bash
# Plain stand-in for the game's servers, written here from what the scripts ask: the machine's part of it.
# Run as root; idempotent. Points the servers' host names in the scripts at this machine (/etc/hosts), makes the
# stand-in's self-signed certificate for those names (openssl; kept outside the repository, in
# $GAME_SERVER_CERT_DIR or /etc/game-server-standin) and adds it to the system's trusted certificates.
set -euo pipefail

names=(game-server.example lobby-server.example lobby.game-server.example poker-server.example
	balance-server.example cardroom.example game-site.example)
directory=${GAME_SERVER_CERT_DIR:-/etc/game-server-standin}
trusted=/usr/local/share/ca-certificates/game-server-standin.crt

for name in "${names[@]}"; do
	if ! grep -Eq "^[[:space:]]*127\.0\.0\.1([[:space:]].*)?[[:space:]]${name//./\\.}([[:space:]]|$)" /etc/hosts; then
		echo "127.0.0.1 $name" >> /etc/hosts
	fi
done

missing=()
command -v openssl > /dev/null || missing+=(openssl)
command -v update-ca-certificates > /dev/null || missing+=(ca-certificates)
if ((${#missing[@]})); then
	apt-get update -qq
	DEBIAN_FRONTEND=noninteractive apt-get install -y -qq "${missing[@]}"
fi

mkdir -p "$directory"
if [ ! -s "$directory/server.crt" ] || [ ! -s "$directory/server.key" ]; then
	alternatives=$(printf 'DNS:%s,' "${names[@]}")DNS:localhost,IP:127.0.0.1
	openssl req -x509 -newkey rsa:2048 -nodes -sha256 -days 3650 -subj "/CN=Game server stand-in" \
		-keyout "$directory/server.key" -out "$directory/server.crt" \
		-addext "subjectAltName=$alternatives" -addext "extendedKeyUsage=serverAuth" 2> /dev/null
	chmod 600 "$directory/server.key"
fi

if ! cmp -s "$directory/server.crt" "$trusted"; then
	cp "$directory/server.crt" "$trusted"
	update-ca-certificates > /dev/null
fi
echo "setup.sh: hosts mapped to 127.0.0.1; certificate $directory/server.crt trusted"
